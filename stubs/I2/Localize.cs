// Stands in for the I2.Loc.Localize component: SetTerm puts the term's English text on the text component of its object.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        [SerializeField] string mTerm = string.Empty;

        public string Term
        {
            get { return mTerm; }
            set { SetTerm(value); }
        }

        /// <summary>
        /// Takes only the primary term, whereas I2's Localize also has an overload with a secondary
        /// term.
        /// </summary>
        public void SetTerm(string primary)
        {
            mTerm = primary ?? string.Empty;
            OnLocalize();
        }

        public void OnLocalize()
        {
            string text = LocalizationManager.GetTermTranslation(mTerm) ?? mTerm;
            TMP_Text tmp = GetComponent<TMP_Text>();
            if (tmp != null)
            {
                tmp.text = text;
                return;
            }
            Text uiText = GetComponent<Text>();
            if (uiText != null)
            {
                uiText.text = text;
            }
        }

        void OnEnable()
        {
            if (!string.IsNullOrEmpty(mTerm))
            {
                OnLocalize();
            }
        }
    }
}
