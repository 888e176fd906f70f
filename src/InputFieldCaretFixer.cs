using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class InputFieldCaretFixer : MonoBehaviour 
{
	RectTransform m_CaretRect;

	public Vector2 m_HeightPivotFix = new Vector2( 0.5f, 0.35f);

	void Update()
	{
		// look for a caret rect, if we don't have one - the name will be the same as the object it sits with plus caret, but it can be deactivated
		if( null == m_CaretRect)
		{
			string objectName = gameObject.name + " Input Caret";
			// Only direct children are searched; on null the field stays empty and the search
			// repeats next frame.
			m_CaretRect = (RectTransform)this.transform.Find( objectName);
		}

		// now try resetting it
		if( m_CaretRect)
		{
			// Pivot and scale are reapplied every frame, not just once.
			m_CaretRect.pivot = m_HeightPivotFix;
			m_CaretRect.localScale = Vector3.one;
		}
	}
}
