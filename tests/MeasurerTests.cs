/*
 * Checks Measurer's sums: a row adds widths and takes the tallest height, a column does the
 * reverse.
 */
using UnityEngine;
using Xunit;

public class MeasurerTests {
	[Fact]
	public void RowsAddWidthsColumnsAddHeightsWithMarginsAndPadding() {
		Measurer m = new Measurer(Measurer.Direction.Vertical);
		m.Add(new Vector2(10, 20));
		m.BeginHorizontal();
		m.Add(new Vector2(10, 20));
		m.Add(new Vector2(5, 30));
		m.EndHorizontal();
		// Row: 10+5 wide, max(20,30) = 30 high; column: max(10,15) = 15 wide, 20+30 = 50 high.
		Assert.Equal(new Vector2(15, 50), m.GetSize());
		m.Padding(new RectOffset(1, 2, 3, 4));
		// Padding 1 and 2 widen by 3; 3 and 4 heighten by 7.
		Assert.Equal(new Vector2(18, 57), m.GetSize());

		GUIStyle style = new GUIStyle { fontSize = 10, margin = new RectOffset(1, 2, 3, 4) };
		Vector2 text = style.CalcSize(new GUIContent("TEXT"));
		m.New(Measurer.Direction.Horizontal);
		m.Add("TEXT", style);
		m.Add(new Vector2(1, 1));
		// The margins add 3 and 7, and the 1x1 box adds one more width.
		Assert.Equal(new Vector2(text.x + 4, text.y + 7), m.GetSize());
	}

	[Fact]
	public void NestedGroupsAddIntoTheInnermostAndEndIntoTheGroupThatHoldsThem() {
		Measurer m = new Measurer(Measurer.Direction.Horizontal);
		m.BeginVertical();
		m.Add(new Vector2(10, 20));
		m.BeginHorizontal();
		m.Add(new Vector2(10, 20));
		m.Add(new Vector2(5, 30));
		m.EndHorizontal();
		m.EndVertical();
		m.Add(new Vector2(1, 1));
		// Inner column 15x50, then the 1x1 beside it: 16 wide, still 50 high.
		Assert.Equal(new Vector2(16, 50), m.GetSize());
	}
}
