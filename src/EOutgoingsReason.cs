/// <summary>
/// Reasons for recorded outgoings, with None as the zero value.
/// </summary>
public enum EOutgoingsReason
{
	None,
	GymUpgradeCost,
	DormUpgradeCost,
	EquipmentPurchaseCost,
	ExtraCoachesCost,
	FighterMedicalSpending,
	ProspectScoutingCost,
	TravelCost,
	AccomodationCost,
	LoanPayment,
}
