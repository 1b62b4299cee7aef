/*
 * A dialog contract made of an id, an active flag, a depth, a Draw call, and showDialog, which
 * takes string-keyed data.
 */
using System.Collections.Generic;

public interface IDialogRenderer
{
	int getDialogId();
	bool isActive();
	void setActive(bool active);
	int getDepth();
	void setDepth(int depth);
	void Draw();
	void showDialog(Dictionary<string,object> data);
}
