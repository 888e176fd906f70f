// Stands in for UnityEngine.UI.Selectable: a UI control that can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        // Whether a touch on this control would reach it: interactable and enabled, on an active object.
        public virtual bool IsInteractable()
        {
            return m_Interactable && isActiveAndEnabled;
        }

        public virtual void Select()
        {
        }
    }
}
