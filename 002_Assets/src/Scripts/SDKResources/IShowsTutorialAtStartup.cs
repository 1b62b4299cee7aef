/*
 * A contract exposing the name of a tutorial to show at startup and a method that shows it.
 */
using System;

public interface IShowsTutorialAtStartup
{
	String TutorialToShow { get ; }
	void ShowTutorial();
}
