/*
 * Checks that an ARRect scales its rect to the screen, sits inside its parent's rect when nested,
 * and stays square when its aspect is preserved by width.
 */
using UnityEngine;
using Xunit;

// ARM/ARRect: the aspect-ratio rects every menu lays itself out with.
public class LayoutTests
{
	[Fact]
	public void ARRectScalesToTheScreenKeepsAspectAndNestsInItsParent()
	{
		ARRect parent = new ARRect { rect = new Rect(0, 0, 400, 240), alignment = Alignment.TOP_LEFT, screenPosition = Vector2.zero };
		ARRect child = new ARRect { rect = new Rect(0, 0, 400, 240), parent = parent };
		ARRect square = new ARRect { rect = new Rect(0, 0, 100, 100), preservation = PreserveAR.WIDTH };

		Rect p = parent.GetRectAR();
		Assert.Equal(new Rect(0, 0, Screen.width / 2f, Screen.height / 2f), p);
		// The child has the parent's own size and no alignment set, yet is expected at half the
		// parent's size and centred in it, a quarter of each side in.
		Assert.Equal(new Rect(p.width / 4, p.height / 4, p.width / 2, p.height / 2), child.GetRectAR());
		Rect s = square.GetRectAR();
		Assert.Equal(s.width, s.height);
	}
}
