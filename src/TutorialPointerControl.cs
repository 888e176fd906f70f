/*
 * Shows tutorial arrows, one per direction, and keeps them attached to UI targets. m_Pointers is
 * indexed by the TutorialPointer value, so each direction uses the slot with that number. Show
 * places a pointer at a position or on a target and records it in m_CurPointers, replacing any
 * entry for the same direction; Update then repositions recorded pointers against their targets
 * every frame. SetTargetForPointer registers targets by direction, which Show and Update pick up
 * for pointers lacking one, and Hide clears both collections.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPointerControl : Singleton<TutorialPointerControl>
{
    [System.Serializable]
    public class PointerInfo
    {
        public GameObject m_Object = null;
        public RectTransform m_Transform = null;

        /// <summary>
        /// Reads false when no object is assigned; SetActive is called only when the hierarchy
        /// state differs from the new value.
        /// </summary>
        public bool enabled
        {
            get
            {
                if (m_Object != null)
                {
                    return m_Object.activeInHierarchy;
                }
                return false;
            }
            set
            {
                if (m_Object != null && m_Object.activeInHierarchy != value)
                {
                    m_Object.SetActive(value);
                }
            }
        }

        /// <summary>
        /// Sets the world position, not the anchored position.
        /// </summary>
        public void SetPosition(Vector2 pos)
        {
            if (m_Object != null)
            {
                m_Transform.position = pos;
            }
        }

        public void SetAnchors(Vector2 min, Vector2 max)
        {
            if(m_Transform != null)
            {
                m_Transform.anchorMin = min;
                m_Transform.anchorMax = max;
            }
        }
    }

    public PointerInfo[] m_Pointers;
    public Canvas m_Canvas;

    public class ActivePointer
    {
        public TutorialPointer m_Dir;
        public PointerInfo m_Pointer;
        public Vector2 m_Offset;
        public RectTransform m_RectTarget;
    }

    List<ActivePointer> m_CurPointers = new List<ActivePointer>();
    /// <summary>
    /// Targets registered per direction; Show and Update copy them into pointers that have none.
    /// </summary>
    Dictionary<TutorialPointer, RectTransform> m_StoredTargets = new Dictionary<TutorialPointer, RectTransform>();

    public void Hide()
    {
        if (m_Pointers != null)
        {
            for (int item = 0; item < m_Pointers.Length; ++item)
            {
                PointerInfo info = m_Pointers[item];
                if(info != null)
                {
                    info.enabled = false;
                }
            }
        }

        for (int item = 0; item < m_CurPointers.Count; ++item)
        {
            ActivePointer ptr = m_CurPointers[item];
            if(ptr != null && ptr.m_Pointer != null)
            {
                ptr.m_Pointer.enabled = false;
            }
        }

        m_CurPointers.Clear();
        // Registered targets are dropped too, so they must be set again after a Hide.
        m_StoredTargets.Clear();
    }

    public void Show(TutorialPointer pointer, Vector2 position)
    {
        if (m_Pointers != null)
        {
            ActivePointer newPoint = new ActivePointer();
            newPoint.m_Dir = pointer;
            // The position is stored as the offset: if a target is stored for this direction,
            // Update places the pointer at that target's edge plus this value instead.
            newPoint.m_Offset = position;

            if (m_StoredTargets.ContainsKey(pointer))
            {
                newPoint.m_RectTarget = m_StoredTargets[pointer];
            }

            // An enum value past the array end finds no slot, so nothing is shown or recorded.
            int index = (int)pointer;
            for (int item = 0; item < m_Pointers.Length; ++item)
            {
                PointerInfo info = m_Pointers[item];
                if (info != null && index == item)
                {
                    newPoint.m_Pointer = info;
                    info.enabled = index == item;
                    info.SetPosition(position);
                }
            }

            if (newPoint.m_Pointer != null)
            {
                // Keeps at most one entry per direction.
                m_CurPointers.RemoveAll(item => item.m_Dir == newPoint.m_Dir);
                m_CurPointers.Add(newPoint);
            }
        }
    }

    public void Show(TutorialPointer pointer, RectTransform target, Vector2 offset)
    {
        if (m_Pointers != null)
        {
            ActivePointer newPoint = new ActivePointer();
            newPoint.m_Dir = pointer;
            newPoint.m_Offset = offset;
            newPoint.m_RectTarget = target;

            int index = (int)pointer;
            for (int item = 0; item < m_Pointers.Length; ++item)
            {
                PointerInfo info = m_Pointers[item];
                // A null target shows and records nothing.
                if (info != null && index == item && target != null)
                {
                    newPoint.m_Pointer = info;
                    info.enabled = index == item;
                    // Initial placement only; the next Update recomputes it from the target's
                    // world corners.
                    info.SetPosition(target.anchoredPosition + offset);
                }
            }

            if (newPoint.m_Pointer != null)
            {
                m_CurPointers.RemoveAll(item => item.m_Dir == newPoint.m_Dir);
                m_CurPointers.Add(newPoint);
            }
        }
    }

    public void SetTargetForPointer(TutorialPointer ptr, RectTransform rect)
    {
        // Pointers already holding a target keep it, since Update only fills in missing ones.
        m_StoredTargets[ptr] = rect;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Pointers != null && m_CurPointers.Count > 0)
        {
            for (int ptr = 0; ptr < m_CurPointers.Count; ++ptr)
            {
                ActivePointer pointer = m_CurPointers[ptr];
                if (pointer.m_RectTarget == null && m_StoredTargets.ContainsKey(pointer.m_Dir))
                {
                    pointer.m_RectTarget = m_StoredTargets[pointer.m_Dir];
                }

                if (pointer != null && pointer.m_RectTarget != null && pointer.m_Pointer != null)
                {
                    Vector2 offsetPos = GetOffsetPosition(pointer.m_Dir, pointer.m_RectTarget, pointer.m_Offset);
                    pointer.m_Pointer.SetPosition(offsetPos);
                    // Visibility follows the target's active state each frame.
                    pointer.m_Pointer.enabled = pointer.m_RectTarget.gameObject.activeInHierarchy;
                }
                else if (pointer != null && pointer.m_Pointer != null)
                {
                    // Pointers with no target are hidden, including fixed-position ones from Show
                    // when no target is stored for their direction.
                    pointer.m_Pointer.enabled = false;
                }
            }
        }
    }

    Vector2 GetOffsetPosition(TutorialPointer dir, RectTransform rect, Vector2 offset)
    {
        if (rect != null && m_Canvas != null)
        {
            Vector3[] corners = new Vector3[4];
            rect.GetWorldCorners(corners);

            Vector2 wPos = Vector2.zero;

            // Centre of the target's world rectangle from the bottom-left (0) and top-right (2)
            // corners; e.g. x corners 100 and 300 give 100 + 200 * 0.5 = 200.
            float y = corners[0].y + ((corners[2].y - corners[0].y) * 0.5f);
            float x = corners[0].x + ((corners[2].x - corners[0].x) * 0.5f);

            // Only the vertical offset is scaled by the aspect multiplier.
            offset.y *= Utils.GetAspectAdjustMultiplier();

            switch (dir)
            {
                // Down anchors to the top edge, Up to the bottom, Left to the right and Right to
                // the left, each centred along that edge.
                case TutorialPointer.Down:
                    {
                        wPos.y = corners[2].y;
                        wPos.x = x;
                    }
                    break;
                case TutorialPointer.Up:
                    {
                        wPos.y = corners[0].y;
                        wPos.x = x;
                    }
                    break;
                case TutorialPointer.Left:
                    {
                        wPos.x = corners[2].x;
                        wPos.y = y;
                    }
                    break;
                case TutorialPointer.Right:
                    {
                        wPos.y = y;
                        wPos.x = corners[0].x;
                    }
                    break;
            }

            // A direction matching no case starts from the world origin, so only the offset
            // applies.
            return wPos + offset;
        }

        // Without a target or canvas the result is the origin.
        return Vector2.zero;
    }

    public void HideFirstPointerForHireCoach()
    {
        // Acts only at the HireCoach_Main stage with more than one active pointer, hiding and
        // removing the first Up entry; the break stops iteration once the list has shifted.
        if(TutorialManager.Stage == TutorialStage.HireCoach_Main && m_CurPointers.Count > 1)
        {
            for (int item = 0; item < m_CurPointers.Count; ++item)
            {
                ActivePointer ptr = m_CurPointers[item];
                if (ptr != null && ptr.m_Dir == TutorialPointer.Up && ptr.m_Pointer != null)
                {
                    ptr.m_Pointer.enabled = false;
                    m_CurPointers.Remove(ptr);
                    break;
                }
            }
        }
    }
}
