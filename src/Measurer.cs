/*
 * Estimates the pixel size an IMGUI layout would take without drawing it. Callers add text or
 * sizes and wrap groups in Begin/End calls. Each open group is a nested Measurer linked through
 * child, the innermost first: adds go into it, and ending a group adds that group's size into its
 * parent. New clears everything for a fresh measurement.
 */
using UnityEngine;

public class Measurer {

	public enum Direction : int { Vertical, Horizontal }

	Direction mode;
	Measurer child;
	Vector2 size = new Vector2(0, 0);

	public Measurer(Direction mode) {
		this.mode = mode;
	}

	public Measurer(Direction mode, Vector2 size) {
		this.mode = mode;
		this.size = size;
	}

	public Vector2 GetSize() {
		return size;
	}

	public void Add(string text, GUIStyle style) {
		// The style's margins are included so the text counts the same way laid-out content does.
		Vector2 s = style.CalcSize(new GUIContent(text));
		s.x += style.margin.horizontal;
		s.y += style.margin.vertical;
		Add(s);
	}

	public void Add(Vector2 size) {
		if (child != null) {
			child.ApplySize(size, child.mode);
			return;
		}
		ApplySize(size, mode);
	}

	public void Padding(RectOffset padding) {
		size.x += padding.horizontal;
		size.y += padding.vertical;
	}

	/// <summary>
	/// Horizontal adds widths and keeps the tallest height, so (10,20) plus (5,30) gives (15,30);
	/// Vertical gives (10,50).
	/// </summary>
	void ApplySize(Vector2 s, Direction dir) {
		if (dir == Direction.Horizontal) {
			size.x += s.x;
			size.y = Mathf.Max(size.y, s.y);
		} else {
			size.x = Mathf.Max(size.x, s.x);
			size.y += s.y;
		}
	}

	public void BeginHorizontal() {
		BeginState(Direction.Horizontal);
	}

	public void BeginVertical() {
		BeginState(Direction.Vertical);
	}

	void BeginState(Direction dir) {
		Measurer s = new Measurer(dir);
		s.child = this.child;
		this.child = s;
	}

	public void EndHorizontal() {
		EndState();
	}

	public void EndVertical() {
		EndState();
	}

	void EndState() {
		Measurer parent = child.child ?? this;
		parent.ApplySize(child.GetSize(), parent.mode);
		if (child != null)
			child = child.child;
	}

	public void New(Direction dir) {
		mode = dir;
		child = null;
		size.x = size.y = 0;
	}
}
