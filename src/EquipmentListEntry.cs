using I2.Loc;
using UnityEngine;

public class EquipmentListEntry : MonoBehaviour
{
    public UnityEngine.UI.Image m_Icon;
    public TMPro.TextMeshProUGUI m_EquipmentName;
    public TMPro.TextMeshProUGUI m_EquipmentDesc;
    public TMPro.TextMeshProUGUI m_Price;

    /// <summary>
    /// Fills the name, description and price labels from the balance database entry for equipID.
    /// </summary>
    public void SetEquipment(int equipID, bool currentSelection, bool playerOwned)
    {
        GymEquipmentItem item = BalanceDatabase.GymEquipment.GetGymEquipment(equipID);

        // An unknown ID changes nothing, so the labels keep whatever text they showed before.
        if (item != null)
        {
            LocUtils.SetTranslatedStringOnUI(m_EquipmentName, item.Name, forceCentralAlignment: false);
            LocUtils.SetTranslatedStringOnUI(m_EquipmentDesc, item.Description, forceCentralAlignment: false);
            // Owned equipment shows the "EquipmentAlreadyOwned" text instead of a formatted cost.
            LocUtils.SetTranslatedStringOnUI(m_Price, playerOwned ? "EquipmentAlreadyOwned" : LocUtils.GetCostString(item.Price));
        }
    }
}
