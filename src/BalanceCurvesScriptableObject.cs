/*
 * Serialized asset holding three animation curves that are exposed through read-only properties;
 * each stays null unless set on the asset.
 */
using UnityEngine;

[System.Serializable]
public class BalanceCurvesScriptableObject : ScriptableObject
{
	[SerializeField]
	private AnimationCurve m_RawProspectTierFalloff = null;

	[SerializeField]
	private AnimationCurve m_ProspectRecordCurve = null;

	[SerializeField]
	private AnimationCurve m_FightSimStatEvalCurve = null;

	public AnimationCurve RawProspectTierFalloff { get { return m_RawProspectTierFalloff; } }
	public AnimationCurve ProspectRecordCurve { get { return m_ProspectRecordCurve; } }
	public AnimationCurve FightSimStatEvalCurve { get { return m_FightSimStatEvalCurve; } }
}
