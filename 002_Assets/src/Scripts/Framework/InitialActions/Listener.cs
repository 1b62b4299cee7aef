/*
 * Wraps an event so callers can raise it through Do, which does nothing when no handler is
 * subscribed. Do is virtual so subclasses can override it.
 */
using Valtelor;

public class ListenerEvent{
		public ListenerEvent (){}

		public event ListenerAction action;

		public virtual void Do(MessageParams args){
				if(action != null){
						action(args);
				}
		}
}
