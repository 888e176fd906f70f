/*
 * Runs one shared, pooled scrolling list panel that other code fills. Show enables the canvas,
 * reads the content layout's spacing, applies the matching ScrollRectSetup through SetConfig and
 * resets the padding size. Callers then add entries with AddNewEntryToList or AddTextLineToList,
 * and Hide or Clear recycles and destroys them. Each addition grows m_CurrentProjectedHeight, and
 * CheckShouldShowScrollBar compares that with the configured rect height to tell the
 * SliderVisibilityControl whether the bar may show. Most static calls go through the singleton
 * Instance and do nothing when it is null.
 */
using I2.Loc;
using System.Collections.Generic;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SharedScrollListManager : Singleton<SharedScrollListManager>
{
    public string m_ScrollEntryCountFormat = "SharedScrollListCounterFormat";

    public Canvas m_CanvasComp;
    public GameObject m_ContentHolder;

    public RectTransform m_ScrollRect;
    public ScrollRect m_ScrollRectComp;
    public RectTransform m_ScrollBarRect;
    public Scrollbar m_ScrollBar;
    public TextMeshProUGUI m_Title;
    public TextMeshProUGUI m_NumEntriesCount;

    public ScrollRectSetup[] m_Configs;

    /// <summary>
    /// Estimated content height, built from each entry's LayoutElement.minHeight plus spacing and
    /// from padding gaps. SetConfig and Clear set it back to 0.
    /// </summary>
    public float m_CurrentProjectedHeight = 0;
    public float m_CurrentScrollRectHeight;

    public SliderVisibilityControl m_VisControl;

    public float m_StartingPaddingSize = 500f;
    public GameObject m_LineOfTextPrefab;
    public GameObject m_PaddingPrefab;

    public float m_ScrollBarHorizontalPos = -310f;
    public float m_PaddingSizeReductionPerEntry = 0f;
    public float m_MinPaddingSize = 0f;

    public TextStyleType m_DefaultTitleStyle;

    /// <summary>
    /// Size the next padding starts shrinking from. Show resets it to m_StartingPaddingSize, and
    /// AddPadding lowers it by m_PaddingSizeReductionPerEntry but never below m_MinPaddingSize.
    /// </summary>
    private float m_CurrentPaddingSize;

    /// <summary>
    /// Holds the prefabs that were spawned from, not the spawned instances, so Clear calls
    /// RecycleAll once per prefab however many entries used it.
    /// </summary>
    HashSet<GameObject> m_SpawnedObjs = new HashSet<GameObject>();
    
    [Tooltip("Done like this because the scaler skews the width if you claim it's 768")]
    public float m_ScrollRect4_3_width = 800.0f;
    public float m_ScrollRect16_10_width = 800.0f;

    bool m_AddPadding;
    /// <summary>
    /// Spacing added per entry to the height estimate; it stays 8 until Show copies the content
    /// holder's VerticalLayoutGroup spacing.
    /// </summary>
    float m_LayoutSpacing = 8.0f;

    protected SharedScrollListManager()
    {
    }

    /// <summary>
    /// A normalizedPosition of (1, 1) puts the vertical scroll at its top and the horizontal scroll
    /// at its right end.
    /// </summary>
    public static void ScrollToTop()
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;
        if (manager != null && manager.m_ScrollRectComp != null)
        {
            manager.m_ScrollRectComp.normalizedPosition = Vector2.one;
        }
    }

    /// <summary>
    /// Entries already in the list are not removed, so callers use Hide or Clear first if they want
    /// an empty list. When a config matches, SetConfig zeroes the projected height before any new
    /// additions are counted.
    /// </summary>
    public static void Show(string titleTag, bool allowPreTranslated, EScrollRectConfig config, bool useAnimatedPadding = true)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if(manager != null)
        {
            if (manager.m_CanvasComp != null)
            {
                manager.m_CanvasComp.enabled = true;
            }

            // Reading the real spacing keeps the per-entry height estimate in step with the
            // layout. Without a VerticalLayoutGroup the previous value stays.
            VerticalLayoutGroup layoutComp = Singleton<SharedScrollListManager>.Instance.m_ContentHolder.GetComponent<VerticalLayoutGroup>();
            if (layoutComp != null)
            {
                Singleton<SharedScrollListManager>.Instance.m_LayoutSpacing = layoutComp.spacing;
            }

            ScrollToTop();
            LocUtils.SetTranslatedStringOnUI(manager.m_Title, titleTag, allowPreTranslated);
            LocUtils.SetTranslatedStringOnUI(manager.m_NumEntriesCount, string.Empty);
            manager.SetConfig(config);


            manager.m_AddPadding = useAnimatedPadding;
            manager.m_CurrentPaddingSize = manager.m_StartingPaddingSize;

            // The title style goes back to the default on every Show, so SetTitleStyle only takes
            // effect for a showing if it is called after Show.
            manager.SetTitleStyleInternal(manager.m_DefaultTitleStyle);
        }
    }

    public static void SetTitleStyle(TextStyleType styleType)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;
        if(manager != null)
        {
            manager.SetTitleStyleInternal(styleType);
        }
    }

    /// <summary>
    /// Needs a TextStyleComponent on the title, and a PalleteSwapComponent beside it for the
    /// colour. EVENT_TITLE gets the MONTH_END_WHITE_BUTTON palette and every other style gets
    /// TITLE_TEXT.
    /// </summary>
    void SetTitleStyleInternal(TextStyleType styleType)
    {
        if (m_Title != null)
        {
            TextStyleComponent titleStyleComp = m_Title.GetComponent<TextStyleComponent>();
            if (titleStyleComp != null)
            {
                titleStyleComp.SetTextStyle(styleType);

                if (styleType == TextStyleType.EVENT_TITLE)
                {
                    PalleteSwapComponent paletteSwap = titleStyleComp.GetComponent<PalleteSwapComponent>();
                    if (paletteSwap != null)
                    {
                        paletteSwap.SetPaletteType(ColourPaletteType.MONTH_END_WHITE_BUTTON, true);
                    }
                }
                else
                {
                    PalleteSwapComponent paletteSwap = titleStyleComp.GetComponent<PalleteSwapComponent>();
                    if (paletteSwap != null)
                    {
                        paletteSwap.SetPaletteType(ColourPaletteType.TITLE_TEXT, true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Example: num 3 and max 10 pass "3" and "10" as the num and max parameters of the
    /// m_ScrollEntryCountFormat term, and the result goes into the counter text.
    /// </summary>
    public static void SetNumEntriesCount(int num, int max)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if (manager != null)
        {
            List<Pair<string, string>> parameters = new List<Pair<string, string>>();
            parameters.Add(new Pair<string, string>("num", num.ToString()));
            parameters.Add(new Pair<string, string>("max", max.ToString()));

            string translated = LocUtils.GetTermTranslationWithParameters(manager.m_ScrollEntryCountFormat, parameters);

            LocUtils.SetTranslatedStringOnUI(manager.m_NumEntriesCount, translated);
        }
    }

    /// <summary>
    /// When clearList is false only the canvas is disabled, so the entries and the height estimate
    /// survive for a later Show.
    /// </summary>
    public static void Hide(bool clearList = true)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if (manager != null)
        {
            if (manager.m_CanvasComp != null)
            {
                manager.m_CanvasComp.enabled = false;
            }

            if (clearList)
            {
                Clear();
            }
        }
    }   

    /// <summary>
    /// Returns the spawned entry renamed to name, or null when there is no manager, no content
    /// holder, or Spawn gives nothing. Any padding is spawned before the entry, and the prefab is
    /// recorded for Clear before spawning.
    /// </summary>
    public static GameObject AddNewEntryToList(ref GameObject prefab, string name, bool addPadding = true)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if (manager != null && manager.m_ContentHolder != null)
        {
            if (addPadding)
            {
                manager.AddPadding();
            }

            manager.m_SpawnedObjs.Add(prefab);
            GameObject obj = prefab.Spawn(manager.m_ContentHolder.transform);

            if (obj != null)
            {
                obj.name = name;

                LayoutElement layout = obj.GetComponent<LayoutElement>();
                if (layout != null)
                {
                    // Example: minHeight 60 with spacing 8 adds 68. An entry without a
                    // LayoutElement adds nothing to the estimate.
                    manager.m_CurrentProjectedHeight += (layout.minHeight + manager.m_LayoutSpacing);
                }

                manager.CheckShouldShowScrollBar();

                return obj;
            }
        }

        return null;

    }

    /// <summary>
    /// Unlike AddNewEntryToList, this always attempts padding and pushes the text into the
    /// LineOfTextEntry. Nothing happens without m_LineOfTextPrefab.
    /// </summary>
    public static void AddTextLineToList(string text)
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if (manager != null && manager.m_ContentHolder != null && manager.m_LineOfTextPrefab != null)
        {
            manager.AddPadding();

            manager.m_SpawnedObjs.Add(manager.m_LineOfTextPrefab);
            GameObject obj = manager.m_LineOfTextPrefab.Spawn(manager.m_ContentHolder.transform);

            if (obj != null)
            {
                LineOfTextEntry lineOfTextComp = obj.GetComponent<LineOfTextEntry>();
                if (lineOfTextComp != null)
                {
                    lineOfTextComp.SetText(text);
                }

                LayoutElement layout = obj.GetComponent<LayoutElement>();
                if (layout != null)
                {
                    manager.m_CurrentProjectedHeight += (layout.minHeight + manager.m_LayoutSpacing);
                }

                manager.CheckShouldShowScrollBar();
            }
        }
    }

    /// <summary>
    /// Example with start 500, reduction 50 and minimum 200: successive paddings start at 500, 450,
    /// 400, 350, 300 and 250, then at 200 from then on. The size and the estimate change only when
    /// the spawned object has a ListEntryPaddingAnim.
    /// </summary>
    void AddPadding()
    {
        if (m_AddPadding && m_ContentHolder != null && m_PaddingPrefab != null)
        {
            m_SpawnedObjs.Add(m_PaddingPrefab);
            GameObject obj = m_PaddingPrefab.Spawn(m_ContentHolder.transform);

            if (obj != null)
            {
                ListEntryPaddingAnim animComp = obj.GetComponent<ListEntryPaddingAnim>();
                if (animComp != null)
                {
                    animComp.StartShrink(m_CurrentPaddingSize);

                    m_CurrentPaddingSize -= m_PaddingSizeReductionPerEntry;
                    if (m_CurrentPaddingSize <= m_MinPaddingSize)
                    {
                        m_CurrentPaddingSize = m_MinPaddingSize;
                    }



                    VerticalLayoutGroup verticalLayout = m_ContentHolder.GetComponent<VerticalLayoutGroup>();
                    if (verticalLayout != null)
                    {
                        // The spacer is counted as two layout gaps rather than by its own height.
                        m_CurrentProjectedHeight += (verticalLayout.spacing * 2.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Buttons are re-enabled first, so that instances going back to the pool are not left
    /// non-interactable. Then each recorded prefab's instances are recycled, and any other children
    /// of the content holder are destroyed.
    /// </summary>
    public static void Clear()
    {
        SharedScrollListManager manager = Singleton<SharedScrollListManager>.Instance;

        if (manager != null)
        {
            SetButtonsInListInteractable(true);

            foreach (GameObject obj in manager.m_SpawnedObjs)
            {
                if (obj != null)
                {
                    obj.RecycleAll();
                }
            }

            if (manager.m_ContentHolder != null)
            {
                Utils.DestroyChildren(manager.m_ContentHolder);
            }

            manager.m_CurrentProjectedHeight = 0;

            manager.CheckShouldShowScrollBar();
        }
    }

    public static GameObject ContentHolder
    {
        get { return Singleton<SharedScrollListManager>.Instance.m_ContentHolder; }
    }

    public static RectTransform ScrollRectTransform
    {
        get { return Singleton<SharedScrollListManager>.Instance.m_ScrollRect; }
    }

    /// <summary>
    /// Applies every ScrollRectSetup whose m_Config matches, so with duplicates the last one wins,
    /// and with no match nothing changes. Width is scaled by the aspect multiplier, plus 50 for
    /// MonthEndFinance, while heights come unscaled from the setup.
    /// </summary>
    public void SetConfig(EScrollRectConfig config)
    {
        if (m_Configs != null)
        {
            for (int i = 0; i < m_Configs.Length; ++i)
            {
                if (m_Configs[i] != null && m_Configs[i].m_Config == config)
                {
                    float aspectQualityMultiplier = Utils.GetAspectAdjustMultiplier();

                    Vector2 vertRectSize = m_Configs[i].m_RectSize;
                    
                    if (m_ScrollRect != null)
                    {
                        m_ScrollRect.anchoredPosition = m_Configs[i].m_RectPos;

                        vertRectSize.x *= aspectQualityMultiplier;

                        if (config == EScrollRectConfig.MonthEndFinance)
                        {
                            vertRectSize.x += 50;
                        }

                        m_ScrollRect.sizeDelta = vertRectSize;
                    }

                    if (m_ScrollBarRect != null)
                    {
                        float vertBarPos = m_ScrollBarHorizontalPos;

                        if(!MathExtensions.AlmostEquals(1.0f, aspectQualityMultiplier, 0.01f))
                        {
                            // Used only when the multiplier is more than 0.01 from 1. Example: a
                            // scaled width of 720 and m_ScrollBarHorizontalPos of -310 give -(360
                            // + 10) = -370.
                            vertBarPos = - ((vertRectSize.x / 2.0f) + (320.0f + vertBarPos)); // 320 is halfway across the canvas
                        }
                        
                        // Bar height and y are the rect's height and y shifted by
                        // m_ScrollBarOffset, so a height of 400 with offset -20 gives 380.
                        m_ScrollBarRect.sizeDelta = new Vector2(m_ScrollBarRect.sizeDelta.x, m_Configs[i].m_RectSize.y + m_Configs[i].m_ScrollBarOffset);
                        m_ScrollBarRect.anchoredPosition = new Vector2(vertBarPos, m_Configs[i].m_RectPos.y + m_Configs[i].m_ScrollBarOffset);
                    }
                    
                    m_CurrentProjectedHeight = 0;
                    m_CurrentScrollRectHeight = m_Configs[i].m_RectSize.y;
                    CheckShouldShowScrollBar();

                    if (m_Title != null)
                    {
                        Utils.SetRectTransFormPos(m_Title.gameObject, m_Configs[i].m_TitlePos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only records permission on the SliderVisibilityControl, and equal heights count as fitting.
    /// The bar is actually shown or hidden later, in its AdjustSizes.
    /// </summary>
    public void CheckShouldShowScrollBar()
    {
        if (m_VisControl != null)
        {
            bool needsScroll = m_CurrentProjectedHeight > m_CurrentScrollRectHeight;
            m_VisControl.SetCanShow(needsScroll);
        }
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips buttons on inactive objects, and only
    /// buttons whose state differs are written.
    /// </summary>
    public static void SetButtonsInListInteractable(bool interactable)
    {
        if (Singleton<SharedScrollListManager>.Instance.m_ContentHolder != null)
        {
            var buttons = Singleton<SharedScrollListManager>.Instance.m_ContentHolder.transform.GetComponentsInChildren<Button>();
            if (buttons != null)
            {
                for (int i = 0; i < buttons.Length; ++i)
                {
                    Button button = buttons[i];
                    if (button != null && button.interactable != interactable)
                    {
                        button.interactable = interactable;
                    }
    

                }
            }
        }
    }
}
