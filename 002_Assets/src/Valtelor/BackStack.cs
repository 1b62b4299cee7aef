/*
 * Keeps a stack of menu names alongside a parallel stack of BackStackObject entries. add pushes
 * onto both lists, and pop, popAll and clearAll remove from both, so the two lists stay the same
 * length. Every read returns a new BackStackObject built from the stored entry.
 */
using UnityEngine;
using System.Collections;

public class BackStack
{
	private ArrayList saveStateList;
	private ArrayList menuNameList;

	public BackStack()
	{
		saveStateList = new ArrayList ();
		menuNameList = new ArrayList ();
	}

	public void add(string menuName, BackStackObject obj)
	{
		menuNameList.Add(menuName);
		saveStateList.Add (new BackStackObject (obj));
	}

	public string getPreviousMenuName()
	{
		// Reads the top entry. On an empty stack the index is -1, and ArrayList throws.
		BackStackObject _b = new BackStackObject(saveStateList [saveStateList.Count - 1]  as BackStackObject);

		return _b.menuName;
	}

	public BackStackObject getLatestBSObject()
	{
		BackStackObject _b = new BackStackObject(saveStateList [saveStateList.Count - 1]  as BackStackObject);
		
		return _b;
	}

	//Pop the last back stack object from the back stack
	public BackStackObject pop()
	{
		menuNameList.RemoveAt (menuNameList.Count - 1);


		BackStackObject _b = new BackStackObject(saveStateList [saveStateList.Count - 1]  as BackStackObject);
		saveStateList.RemoveAt (saveStateList.Count - 1);

		return _b;
	}

	//Pop all objects back to the root
	public BackStackObject popAll()
	{
		// Keeps index 0 as the root. It needs at least one entry, because RemoveRange(1, -1)
		// throws on an empty list.
		menuNameList.RemoveRange (1, menuNameList.Count - 1);

		BackStackObject _b = new BackStackObject(saveStateList [0]  as BackStackObject);
		saveStateList.RemoveRange (1, saveStateList.Count - 1);

		return _b;
	}

	public void clearAll()
	{
		menuNameList.Clear ();
		saveStateList.Clear ();
	}

	//Returns the backstack back count
	public int Count()
	{
		return this.saveStateList.Count;
	}
}
