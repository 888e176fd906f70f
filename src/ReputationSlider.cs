using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ReputationSlider : MonoBehaviour
{
	public float Value
	{
		get
		{
			if(m_Slider != null)
			{
				return m_Slider.value;
			}
			// With no slider, reports full.
			return 1.0f;
		}
	}

	public float MaxValue
	{
		get
		{
			return m_MaxValue;
		}
		set
		{
			m_MaxValue = value;
			if(m_Slider != null)
			{
				m_Slider.maxValue = m_MaxValue;
			}
		}
	}

	public float TimeMultiplier
	{
		get
		{
			return m_TimeMultiplier;
		}
		set
		{
			// Changes the speed of a tween already running, not just later ones.
			if(m_Tween != null)
			{
				m_Tween.timeScale = value;
			}

			m_TimeMultiplier = value;
		}
	}

	public TextMeshProUGUI m_Title;
	public Slider m_Slider;
	public Image m_FillSlider;
	public Image m_Knob;
	public ColourPalleteScriptableObject m_Pallete;
	private DG.Tweening.Tweener m_Tween = null;
	public Gradient m_ColourGradient = new Gradient();

	//Properties related to how this slider behaves, i.e. what values it represents and how the values change
	//Feel free to tinker with these as necessary

	//The time to entire from 0% to 100% of the bar
	public float m_FullBarChangeDuration = 4.0f;

	//The max value the slider can represent. Used in conjunction to
	//what you pass into SetValues() (your input should be in [0,m_MaxValue]
	public float m_MaxValue = 100.0f;

	//Modifies the time it takes for this slider to change its fill percent
	public float m_TimeMultiplier = 1.0f;

	//Whether values need to be between 0 and m_MaxValue. If set to false, expects values between 0 and 1
	public bool m_UseZeroToHundred = true;

	//Whether the duration of fill change is affected by how much that fill changes
	public bool m_ScaleDuration = true;

	//Whether or not the filled sliders change their gradients depending on how full they are
	public bool m_UseColourGradient = true;

	public void SetValues(string title, float zeroToOne)
	{
		if(m_Slider != null)
		{
			m_Slider.enabled = true;
		}

		I2.Loc.LocUtils.SetTranslatedStringOnUI(m_Title, title, true);

		UpdateNumberFromSlider numUpdater = GetComponentInChildren<UpdateNumberFromSlider>();
		if (numUpdater != null)
		{
			numUpdater.m_DisplayFormat = title;
		}

		SetValue(zeroToOne);

		if(numUpdater != null && m_Slider != null)
		{
			//Set the number after the value is set.
			numUpdater.UpdateNumber(m_Slider.value);
        }

		// The slider is left disabled once the values are written.
		if(m_Slider != null)
		{
			m_Slider.enabled = false;
		}
	}

	public void SetValue(float zeroToOne)
	{
		if(m_Slider != null)
		{
			if(m_UseZeroToHundred)
			{
				// Scales the fraction into [0, m_MaxValue]: 0.5 with max 100 gives 50, and 1.5
				// clamps to 100.
				m_Slider.value = Mathf.Clamp(zeroToOne * m_MaxValue, 0.0f, m_MaxValue);
			}
			else
			{
				m_Slider.value = Mathf.Clamp(zeroToOne, 0.0f, m_MaxValue);
			}

			if(m_FillSlider != null && m_Pallete != null && m_UseColourGradient)
			{
				m_FillSlider.color = m_ColourGradient.Evaluate(zeroToOne);
				if(m_Knob != null)
				{
					m_Knob.color = m_FillSlider.color;
				}
			}
		}
	}

	public void SetValueWithTween(float zeroToOne)
	{
		// A multiplier of zero or less skips the change entirely, tween or not.
		if(m_Slider != null && m_TimeMultiplier > 0.0f)
		{
			if(m_UseZeroToHundred)
			{
				float nextValue = Mathf.Clamp(zeroToOne * m_MaxValue, 0.0f, m_MaxValue);
				float difference = Mathf.Abs(m_Slider.value - nextValue);
				// With max 100, the bar at 20 and a target of 0.8: nextValue is 80, difference 60,
				// time 4 * 0.6 = 2.4 seconds.
				float time = m_ScaleDuration ? m_FullBarChangeDuration * (m_MaxValue > 0.0f ? difference / m_MaxValue : 0.0f) : m_FullBarChangeDuration;
				// The tween animates the slider in absolute units, so each step divides back by
				// m_MaxValue before SetValue scales it up again.
				m_Tween = DOTween.To(()=>m_Slider.value, (float curTarg) => {SetValue(m_MaxValue > 0.0f ? curTarg / m_MaxValue : 0.0f);},nextValue, time);
			}
			else
			{
				float nextValue = Mathf.Clamp(zeroToOne, 0.0f, 1.0f);
				float difference = Mathf.Abs(m_Slider.value - zeroToOne);
				float time = m_ScaleDuration ? m_FullBarChangeDuration * difference : m_FullBarChangeDuration;
				m_Tween = DOTween.To(()=>m_Slider.value, (float curTarg) => {SetValue(curTarg);}, nextValue, time);
			}
			m_Tween.timeScale = m_TimeMultiplier;
			m_Tween.SetEase(Ease.Linear);

			if(m_FillSlider != null && m_Pallete != null && m_UseColourGradient)
			{
				// The target colour is applied at once; each tween step then recolours through
				// SetValue.
				m_FillSlider.color = m_ColourGradient.Evaluate(zeroToOne);
				if(m_Knob != null)
				{
					m_Knob.color = m_FillSlider.color;
				}
			}
		}
	}

	public void StopTween()
	{
		if(m_Tween != null)
		{
			m_Tween.Kill();
		}
	}
}
