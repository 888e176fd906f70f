/// <summary>
/// Layout for one EScrollRectConfig, which SharedScrollListManager.SetConfig copies onto the list,
/// its scrollbar and the title.
/// </summary>
[System.Serializable]
public class ScrollRectSetup
{
    public EScrollRectConfig m_Config;
    public UnityEngine.Vector2 m_TitlePos;
    public UnityEngine.Vector2 m_RectPos;
    public UnityEngine.Vector2 m_RectSize;
    public float m_ScrollBarOffset = -20;

}
