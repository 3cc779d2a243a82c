using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// From a fresh save: the Training Centre's tutorial drill shows its steps' intros; a triple hit spread
	// over two flicks fails its step, which comes again; passing all steps is saved and quitting goes to the
	// tutorial's scene. The location's cards show one after the other, pausing the drill, and stay counted.
	[Fact]
	public void TutorialStepsCardsAndPass()
	{
		// The cards are unseen, so the Training Centre's two cards show and are counted in
		// TrainingCentertutorial.
		using (HostRun host = new HostRun(cardsSeen: false))
		{
			// The flicks to (300, 500) and then (320, 500) spread the triple hit over two flicks.
			string run = host.Run("wait 4", "tap 320 480", "wait 2", "press SkipButton", "wait 1", "press TrainingCenter", "wait 3",
				"press Tutorial", "wait 1", "press PlayButton", "wait 10", "screen", "press TutorialButton", "wait 3.5",
				"flick 320 100 320 500 0.3", "wait 2", "screen", "press TutorialButton", "wait 2", "screen", "wait 2",
				"flick 320 100 300 500 0.3", "wait 2", "flick 320 100 320 500 0.3", "wait 2", "screen", "wait 4",
				"flick 320 100 320 500 0.3", "wait 2", "screen", "wait 3", "flick 320 100 320 500 0.3", "wait 2", "screen", "prefs",
				"press EndQuitButton", "wait 4");
			Assert.Contains("[screen] tutorialMessage: Flick the ball up the screen at the target", run);
			Assert.Contains("[screen] _title: TRAINING CENTRE", run);
			Assert.Contains("[screen] tutorialResult: Well done!", run);
			Assert.Contains("[screen] _title: THE TUTORIAL", run);
			Assert.Contains("[screen] tutorialMessage: Hit three targets with one flick", run);
			Assert.Contains("[screen] tutorialResult: Not quite, try again", run);
			Assert.Contains("[screen] tutorialResult: Triple hit!", run);
			Assert.Contains("Tutorial passed!!", run);
			Assert.Contains("[screen] tutorialResult: Blast!", run);
			Assert.Contains("[prefs] int tutorial_passed=0", run);
			Assert.Contains("[prefs] int TrainingCentertutorial=2", run);
			Assert.Contains("[Host] scene Tutorial", run);
		}
	}

	// A step's gesture: the trail moves along the step's path to its last node.
	[Fact]
	public void GestureFollowsItsPath()
	{
		using (HostRun host = new HostRun())
		{
			// The trail is looked at 4.25 s after the button, by when it has reached its path's
			// end.
			host.Boot().Do("wait 4", "tap 320 480", "wait 2", "press SkipButton", "wait 1", "press TrainingCenter", "wait 3",
				"press Tutorial", "wait 1", "press PlayButton", "wait 10", "press TutorialButton", "wait 4.25");
			Vector3 trail = GameObject.Find("GestureTrail").transform.position;
			// More than one node, so a single-point path cannot match; 0.01 allows for float
			// rounding.
			Assert.Contains(Object.FindObjectsOfType<iTweenPath>(), path => path.nodes.Count > 1 && Vector3.Distance(path.nodes.Last(), trail) < 0.01f);
		}
	}
}
