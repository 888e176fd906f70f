/*
 * Turns the live Unity scene into a text snapshot, and keeps the buttons, input fields and public
 * methods it found so later commands can refer to them by number or by name. Capture runs Build
 * once. Build first picks the visible pop-ups, then writes sections for the current screen, the
 * shared list, each pop-up, the tutorial, the header, the overlays and the footer, walking each
 * object's hierarchy in turn. Walk shares the text buffer, the numbering lists and the m_Blocked
 * and m_Shown state with Build, so the section order decides both the printed order and which
 * buttons get a number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    // What a person sees between frames: the visible screen, its texts, the pop-up, the shared list, the footer and header,
    // numbered buttons and input fields, and the handlers a scene would wire to buttons.
    public sealed class SceneView
    {
        /// <summary>
        /// A public method found on the screen or a pop-up, paired with the component to call it
        /// on.
        /// </summary>
        public sealed class Handler
        {
            public Component m_Target;
            public MethodInfo m_Method;

            /// <summary>
            /// The method name plus its one parameter's type in angle brackets, e.g. SetAmount(int)
            /// shows as "SetAmount &lt;int&gt;"; a method with no parameters shows its bare name.
            /// This is the text printed in the snapshot's handlers line.
            /// </summary>
            public string Signature
            {
                get
                {
                    ParameterInfo[] ps = m_Method.GetParameters();
                    return m_Method.Name + (ps.Length == 0 ? "" : " <" + TypeName(ps[0].ParameterType) + ">");
                }
            }
        }

        /// <summary>
        /// Numbered buttons in printed order; the number shown beside a button is its index here
        /// plus one. Buttons drawn while blocked are never added.
        /// </summary>
        public readonly List<Button> m_Buttons = new List<Button>();
        /// <summary>
        /// Input fields in printed order, numbered from one; unlike buttons, they are added whether
        /// or not a pop-up blocks them.
        /// </summary>
        public readonly List<InputField> m_Inputs = new List<InputField>();
        /// <summary>
        /// Holds the screen's handlers first, then each pop-up's; a later method whose name is
        /// already present is dropped.
        /// </summary>
        public readonly List<Handler> m_Handlers = new List<Handler>();
        /// <summary>
        /// The whole snapshot: "== title" heading lines, each followed by three-space indented
        /// content lines.
        /// </summary>
        readonly StringBuilder m_Text = new StringBuilder();
        /// <summary>
        /// Roots of the visible pop-ups. Walk stops at these, so a pop-up nested under the screen
        /// is printed only in its own section.
        /// </summary>
        readonly HashSet<GameObject> m_Shown = new HashSet<GameObject>();
        // A pop-up blocks the buttons under it: their labels show, without a number to click
        bool m_Blocked;

        /// <summary>
        /// Unity message methods are often public void with no parameters, so without this set they
        /// would pass every other handler test.
        /// </summary>
        static readonly HashSet<string> g_NotHandlers = new HashSet<string>
        {
            "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy",
        };

        /// <summary>
        /// One call builds the full snapshot; its lists and text stay as they were at this moment
        /// even if the scene changes later.
        /// </summary>
        public static SceneView Capture()
        {
            SceneView view = new SceneView();
            view.Build();
            return view;
        }

        public override string ToString()
        {
            return m_Text.ToString();
        }

        /// <summary>
        /// Returns the first numbered button whose label matches, or null. Blocked buttons can
        /// never be found because they never enter m_Buttons.
        /// </summary>
        public Button FindButton(string label)
        {
            foreach (Button b in m_Buttons)
            {
                if (HasLabel(b, label))
                {
                    return b;
                }
            }
            return null;
        }

        // Whether the button shows this label, or the English text of this term key.
        public static bool HasLabel(Button button, string label)
        {
            string shown = Label(button);
            return shown == label || shown == I2.Loc.LocalizationManager.GetTermTranslation(label);
        }

        public Handler FindHandler(string name)
        {
            // Matching ignores case, so "confirm" finds Confirm. Names are unique in m_Handlers,
            // so at most one handler can match.
            return m_Handlers.Find(h => string.Equals(h.m_Method.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        void Build()
        {
            List<Component> modals = new List<Component>();
            // Pop-up types are looked up by name, and a name that resolves to no type is skipped.
            // Only pop-ups that are visible and hold some text or a clickable button are kept.
            foreach (string name in SceneBuilder.Modals)
            {
                Type type = SceneBuilder.GameType(name);
                if (type == null)
                {
                    continue;
                }
                foreach (Object o in Object.FindObjectsOfType(type))
                {
                    Component modal = (Component)o;
                    if (IsVisible(modal.gameObject) && HasContent(modal.gameObject))
                    {
                        modals.Add(modal);
                    }
                }
            }
            // These are marked before anything is walked, so the screen and list sections leave
            // the pop-ups out.
            foreach (Component modal in modals)
            {
                m_Shown.Add(modal.gameObject);
            }
            // The round screen's pop-ups cover the screen; the windows on their own canvas cover everything
            bool windowShown = modals.Exists(m => m.GetComponent<Canvas>() != null);
            // While any pop-up is shown, buttons on the screen and the list are printed with "-"
            // and get no number.
            m_Blocked = modals.Count > 0;

            Component screen = CurrentScreen();
            if (screen != null)
            {
                // The start screen is not a ScreenBaseComponent, so it gets a fixed title. Any
                // other result of CurrentScreen comes from the flow manager, which is why the cast
                // holds.
                string title = screen is PlayerStartScreen ? "PlayerStartScreen (new gym)"
                    : ((ScreenBaseComponent)screen).ScreenType + " (" + screen.GetType().Name + ")";
                Section("screen " + title, screen.gameObject);
                // Screen handlers are added before pop-up handlers, so when two methods share a
                // name, the screen's method wins.
                AddHandlers(screen);
            }
            else
            {
                m_Text.AppendLine("== no screen yet");
            }

            SharedScrollListManager list = Object.FindObjectOfType<SharedScrollListManager>();
            if (list != null && IsVisible(list.gameObject) && HasContent(list.gameObject))
            {
                Section("list", list.gameObject);
            }

            // A pop-up's own buttons are numbered: blocking is lifted, and its root leaves m_Shown
            // so Walk does not stop at it.
            foreach (Component modal in modals)
            {
                m_Blocked = false;
                m_Shown.Remove(modal.gameObject);
                Section("pop-up " + modal.GetType().Name, modal.gameObject);
                AddHandlers(modal);
            }

            // From here on, only a pop-up with its own Canvas blocks. A round-screen pop-up alone
            // therefore leaves the tutorial, header, overlays and footer clickable.
            m_Blocked = windowShown;
            TutorialHeader tutorial = Object.FindObjectOfType<TutorialHeader>();
            if (tutorial != null && IsVisible(tutorial.gameObject) && HasContent(tutorial.gameObject))
            {
                Section("tutorial", tutorial.gameObject);
            }

            ScreenHeaderControl header = Object.FindObjectOfType<ScreenHeaderControl>();
            if (header != null && IsVisible(header.gameObject) && HasContent(header.gameObject))
            {
                Section("header", header.gameObject);
            }

            // The buttons over every screen (help, share) and the tutorial's pointer
            foreach (MonoBehaviour overlay in new MonoBehaviour[] { Object.FindObjectOfType<HelpButtonControl>(), Object.FindObjectOfType<ScreenshotButtonVisibility>() })
            {
                if (overlay != null && IsVisible(overlay.gameObject) && HasContent(overlay.gameObject))
                {
                    Section("overlay " + overlay.GetType().Name, overlay.gameObject);
                }
            }
            // Pointers only add description lines; they number no buttons.
            AddPointers(Object.FindObjectOfType<TutorialPointerControl>());

            FooterButtonsControl footer = Object.FindObjectOfType<FooterButtonsControl>();
            if (footer != null && IsVisible(footer.gameObject) && HasContent(footer.gameObject))
            {
                Section("footer", footer.gameObject);
            }

            // The handler list is written last, so it follows every section.
            if (m_Handlers.Count > 0)
            {
                List<string> names = m_Handlers.ConvertAll(h => h.Signature);
                m_Text.AppendLine("handlers (call NAME [ARG]): " + string.Join(", ", names));
            }
        }

        // Each arrow the tutorial shows, with what it points at.
        void AddPointers(TutorialPointerControl control)
        {
            if (control == null)
            {
                return;
            }
            // The active pointers live in a private field, so they are read by reflection. If the
            // field is renamed, GetField returns null and the loop below throws.
            FieldInfo current = typeof(TutorialPointerControl).GetField("m_CurPointers", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (TutorialPointerControl.ActivePointer pointer in (List<TutorialPointerControl.ActivePointer>)current.GetValue(control))
            {
                // Only pointers that are drawn and have a target are listed. A target that is a
                // button is named by its label; any other target is named by its object name.
                if (pointer.m_Pointer != null && pointer.m_Pointer.enabled && pointer.m_RectTarget != null)
                {
                    Button button = pointer.m_RectTarget.GetComponent<Button>();
                    string target = button != null ? Label(button) : pointer.m_RectTarget.name;
                    m_Text.AppendLine("== tutorial pointer " + pointer.m_Dir + " at " + target);
                }
            }
        }

        /// <summary>
        /// A visible start screen wins over whatever the flow manager holds. Otherwise the flow
        /// manager's current screen is returned if it is visible, and null is returned when there
        /// is no manager or no visible screen.
        /// </summary>
        static Component CurrentScreen()
        {
            PlayerStartScreen start = Object.FindObjectOfType<PlayerStartScreen>();
            if (start != null && IsVisible(start.gameObject))
            {
                return start;
            }
            ScreenFlowManager sfm = Object.FindObjectOfType<ScreenFlowManager>();
            if (sfm == null)
            {
                return null;
            }
            ScreenBaseComponent screen = sfm.FindScreenBaseForScreen(sfm.m_CurrentScreen);
            return screen != null && IsVisible(screen.gameObject) ? screen : null;
        }

        /// <summary>
        /// Writes the heading, then the walk's output. Texts left over after the last button or
        /// input are joined with " | " on one final line.
        /// </summary>
        void Section(string title, GameObject root)
        {
            m_Text.AppendLine("== " + title);
            List<string> texts = new List<string>();
            Walk(root, texts);
            if (texts.Count > 0)
            {
                m_Text.AppendLine("   " + string.Join(" | ", texts));
            }
        }

        // Depth-first over visible objects: texts outside buttons, numbered buttons and input fields. Pop-ups shown
        // in their own section are skipped.
        void Walk(GameObject go, List<string> texts)
        {
            if (!IsVisible(go) || m_Shown.Contains(go))
            {
                return;
            }
            Button button = go.GetComponent<Button>();
            // A button only counts as a button here if it can be clicked and has listeners. Any
            // other button falls through, and its texts are collected like plain text.
            if (button != null && button.IsInteractable() && button.onClick.GetListenerCount() > 0)
            {
                // Pending texts are written first, so the printout keeps the hierarchy's order.
                FlushTexts(texts);
                if (!m_Blocked)
                {
                    m_Buttons.Add(button);
                }
                Toggle toggle = go.GetComponent<Toggle>();
                string state = toggle == null ? "" : toggle.isOn ? " (on)" : " (off)";
                // After the Add, Count is the new button's 1-based number, so the third button
                // prints "[3] Label"; a toggle also gets " (on)" or " (off)".
                m_Text.AppendLine("   [" + (m_Blocked ? "-" : m_Buttons.Count.ToString()) + "] " + Label(button) + state);
                // The button's children are not walked, because their texts are already in its
                // Label.
                return;
            }
            InputField input = go.GetComponent<InputField>();
            if (input != null)
            {
                FlushTexts(texts);
                m_Inputs.Add(input);
                // Shows the field's current text in quotes; an empty first field prints as <input
                // 1> "".
                m_Text.AppendLine("   <input " + m_Inputs.Count + "> \"" + input.text + "\"");
                return;
            }
            TMP_Text text = go.GetComponent<TMP_Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                texts.Add(Flat(text.text));
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // Prints value and maximum with at most two decimals and a dot regardless of
                // locale, e.g. [3.5 of 10].
                texts.Add("[" + slider.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " of " + slider.maxValue.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]");
            }
            // A text or slider object still has its children walked.
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                Walk(go.transform.GetChild(i).gameObject, texts);
            }
        }

        /// <summary>
        /// The texts are joined on one indented line and then cleared, so they are not printed
        /// again at the section's end.
        /// </summary>
        void FlushTexts(List<string> texts)
        {
            if (texts.Count > 0)
            {
                m_Text.AppendLine("   " + string.Join(" | ", texts));
                texts.Clear();
            }
        }

        /// <summary>
        /// Joins every enabled, visible, non-empty text inside the button, including its own
        /// object. With none, it falls back to the object name in brackets, so "OkButton(Clone)"
        /// becomes "(OkButton)".
        /// </summary>
        public static string Label(Button button)
        {
            List<string> parts = new List<string>();
            foreach (TMP_Text text in button.GetComponentsInChildren<TMP_Text>())
            {
                if (text.enabled && IsVisible(text.gameObject) && !string.IsNullOrEmpty(text.text))
                {
                    parts.Add(Flat(text.text));
                }
            }
            return parts.Count > 0 ? string.Join(" | ", parts) : "(" + button.name.Replace("(Clone)", "") + ")";
        }

        /// <summary>
        /// For example, "Win\n&lt;color=red&gt;+5&lt;/color&gt;" becomes "Win / +5".
        /// </summary>
        static string Flat(string s)
        {
            // the text renderer's colour tags are not printed
            return Regex.Replace(s, "</?color[^>]*>", "").Replace("\r", "").Replace("\n", " / ").Trim();
        }

        /// <summary>
        /// A disabled Canvas hides its objects while they stay active, so every Canvas from this
        /// object up to the root is checked as well as activeInHierarchy. Null counts as not
        /// visible.
        /// </summary>
        public static bool IsVisible(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true on the first visible non-empty text or clickable button under the root.
        /// Build uses it to leave out containers that would print nothing.
        /// </summary>
        static bool HasContent(GameObject root)
        {
            foreach (TMP_Text text in root.GetComponentsInChildren<TMP_Text>())
            {
                if (text.enabled && !string.IsNullOrEmpty(text.text) && IsVisible(text.gameObject))
                {
                    return true;
                }
            }
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                if (button.IsInteractable() && button.onClick.GetListenerCount() > 0 && IsVisible(button.gameObject))
                {
                    return true;
                }
            }
            return false;
        }

        // Public void methods declared on the class itself, with no parameter or one int/string/bool/float.
        void AddHandlers(Component target)
        {
            Type type = target.GetType();
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                // IsSpecialName drops property and event accessors. The base-definition test drops
                // overrides of base virtual methods, keeping only methods first declared on this
                // type.
                if (m.ReturnType != typeof(void) || m.IsSpecialName || m.IsGenericMethod || g_NotHandlers.Contains(m.Name)
                    || m.GetBaseDefinition().DeclaringType != type)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length > 1 || (ps.Length == 1 && !IsSimple(ps[0].ParameterType)))
                {
                    continue;
                }
                // Names must be unique across all components, because FindHandler looks methods up
                // by name alone.
                if (m_Handlers.Exists(h => h.m_Method.Name == m.Name))
                {
                    continue;
                }
                m_Handlers.Add(new Handler { m_Target = target, m_Method = m });
            }
        }

        /// <summary>
        /// IsSimple admits only four types, so any type that reaches the last branch here is
        /// string.
        /// </summary>
        static string TypeName(Type t)
        {
            return t == typeof(int) ? "int" : t == typeof(bool) ? "bool" : t == typeof(float) ? "float" : "string";
        }

        static bool IsSimple(Type t)
        {
            return t == typeof(int) || t == typeof(string) || t == typeof(bool) || t == typeof(float);
        }
    }
}
