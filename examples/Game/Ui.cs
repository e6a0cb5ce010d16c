/*
 * Builds UI objects for the scenes and lets the console find and print them. Buttons and sliders
 * keep lists of PersistentCall, each naming a target object and a public method, which are invoked
 * by reflection with an optional object or number argument. Every UI object is a RectTransform
 * node, which is how Visible tells UI apart from other objects. Visible walks each root's
 * hierarchy depth first and keeps the active nodes, and Buttons, FindButton, FindSlider and Show
 * all read from that walk.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GameHost
{
    /// <summary>
    /// One call a scene's button or slider event holds: the target, the method, and its argument.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        /// <summary>
        /// Target receives the call. hasArgument picks between a one-parameter and a parameterless
        /// method, and the parameter's type decides whether objectArgument or floatArgument is
        /// passed.
        /// </summary>
        public Object target;
        public string methodName;
        public bool hasArgument;
        public Object objectArgument;
        public float floatArgument;

        public void Invoke()
        {
            // Takes the first public instance method with that name and parameter count. First
            // throws InvalidOperationException when none matches.
            MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .First(m => m.Name == methodName && m.GetParameters().Length == (hasArgument ? 1 : 0));
            object[] args = null;
            if (hasArgument)
            {
                Type type = method.GetParameters()[0].ParameterType;
                // A parameter of any UnityEngine.Object type receives objectArgument as stored.
                if (typeof(Object).IsAssignableFrom(type))
                {
                    args = new object[] { objectArgument };
                }
                else
                {
                    // Any other parameter type gets the float converted, so 1080f becomes 1080 for
                    // an int parameter. Convert rounds fractions to the nearest even integer, so
                    // 2.5f becomes 2.
                    args = new object[] { Convert.ChangeType(floatArgument, type, CultureInfo.InvariantCulture) };
                }
            }
            method.Invoke(target, args);
        }
    }

    /// <summary>A pressable UI object: what a scene's Button.onClick holds.</summary>
    public class ClickButton : MonoBehaviour
    {
        public List<PersistentCall> onClick = new List<PersistentCall>();

        public void Press()
        {
            // Calls run in list order. Buttons built by UI.Button hold exactly one call.
            foreach (PersistentCall call in onClick) { call.Invoke(); }
        }
    }

    /// <summary>What a scene's Slider.onValueChanged holds.</summary>
    public class SliderEvents : MonoBehaviour
    {
        /// <summary>
        /// These calls are invoked by the slide command after it sets the slider's value.
        /// </summary>
        public List<PersistentCall> onValueChanged = new List<PersistentCall>();
    }

    /// <summary>Builds UI objects the way a scene file lays them out.</summary>
    public static class UI
    {
        public static GameObject Node(string name, Transform parent, bool active = true)
        {
            // The RectTransform is what makes Visible treat this object as UI.
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) { go.transform.SetParent(parent, false); }
            // An inactive node hides its whole subtree from Visible, because Visible checks
            // activeInHierarchy.
            go.SetActive(active);
            return go;
        }

        public static GameObject Canvas(string name, Transform parent = null)
        {
            GameObject go = Node(name, parent);
            go.AddComponent<Canvas>();
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return go;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Node(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, float fill = 1f)
        {
            Image image = Node(name, parent).AddComponent<Image>();
            image.fillAmount = fill;
            return image;
        }

        public static GameObject Button(string name, Transform parent, Object target, string method)
        {
            GameObject go = Node(name, parent);
            // The Image is added because UI.Show reads its color to mark a button "(selected)".
            go.AddComponent<Image>();
            go.AddComponent<ClickButton>().onClick.Add(new PersistentCall { target = target, methodName = method });
            return go;
        }

        public static GameObject Button(string name, Transform parent, Object target, string method, Object argument)
        {
            return Button(name, parent, target, method, call => call.objectArgument = argument);
        }

        public static GameObject Button(string name, Transform parent, Object target, string method, float argument)
        {
            return Button(name, parent, target, method, call => call.floatArgument = argument);
        }

        /// <summary>
        /// Shared by the two argument overloads: builds a plain button, marks its only call as
        /// taking an argument, and lets the caller set objectArgument or floatArgument.
        /// </summary>
        static GameObject Button(string name, Transform parent, Object target, string method, Action<PersistentCall> setArgument)
        {
            GameObject go = Button(name, parent, target, method);
            PersistentCall call = go.GetComponent<ClickButton>().onClick[0];
            call.hasArgument = true;
            setArgument(call);
            return go;
        }

        public static Slider Slider(string name, Transform parent, Object target, string method)
        {
            GameObject go = Node(name, parent);
            // The call has no argument, so the target method must read the slider value itself.
            go.AddComponent<SliderEvents>().onValueChanged.Add(new PersistentCall { target = target, methodName = method });
            return go.AddComponent<Slider>();
        }

        public static UIStatusBar Bar(string name, Transform parent)
        {
            GameObject go = Node(name, parent);
            UIStatusBar bar = go.AddComponent<UIStatusBar>();
            // The fill image starts empty, and its name ends in "Fill", so UI.Show prints its fill
            // amount.
            bar.fillMaskImage = Image(name + " Fill", go.transform, 0f);
            bar.statusText = Text(name + " Text", go.transform);
            return bar;
        }

        #region Finding and printing what is on screen
        /// <summary>The active UI objects, in hierarchy order.</summary>
        static IEnumerable<GameObject> Visible()
        {
            // Starts from root objects in Engine.SceneObjects order, expands each depth first with
            // the parent before its children, and keeps only active RectTransform objects.
            return Engine.SceneObjects.Where(go => go.transform.parent == null).SelectMany(Tree)
                .Where(go => go.transform is RectTransform && go.activeInHierarchy);
        }

        /// <summary>
        /// Inactive branches are still walked here. Visible drops them afterwards.
        /// </summary>
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject below in Tree(child.gameObject)) { yield return below; }
            }
        }

        public static List<ClickButton> Buttons()
        {
            // isActiveAndEnabled also leaves out buttons whose ClickButton component is disabled.
            return Visible().Select(go => go.GetComponent<ClickButton>()).Where(b => b != null && b.isActiveAndEnabled).ToList();
        }

        public static ClickButton FindButton(string name, int n)
        {
            List<ClickButton> matches = Buttons().Where(b => b.name == name).ToList();
            // n is 1-based among the visible buttons with that name, in hierarchy order. Zero, a
            // negative n or an n past the end gives null.
            return n >= 1 && n <= matches.Count ? matches[n - 1] : null;
        }

        public static Slider FindSlider(string name)
        {
            // When several visible sliders share a name, the first one in hierarchy order wins.
            return Visible().Select(go => go.GetComponent<Slider>()).FirstOrDefault(s => s != null && s.name == name);
        }

        /// <summary>The screen as text: the scene, each visible UI object with what it shows, and the buttons one can press.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            foreach (GameObject go in Visible())
            {
                // Each line is indented two spaces per ancestor, counting ancestors of every kind.
                string depth = new string(' ', 2 * Depth(go.transform));
                // The first matching case decides how a line is printed: text, TextMeshPro text,
                // slider value, button, fill image, then a bare name for nodes that have children.
                // Leaf objects that match none of these are not printed.
                if (go.GetComponent<Text>() is Text text) { sb.AppendLine(depth + go.name + ": \"" + text.text + "\""); }
                else if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp) { sb.AppendLine(depth + go.name + ": \"" + tmp.text + "\""); }
                else if (go.GetComponent<Slider>() is Slider slider) { sb.AppendLine(depth + go.name + ": value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture)); }
                else if (go.GetComponent<ClickButton>() != null) { sb.AppendLine(depth + "[" + go.name + "]" + (go.GetComponent<Image>().color != Color.white ? " (selected)" : "")); }
                else if (go.GetComponent<Image>() is Image image && go.name.EndsWith("Fill")) { sb.AppendLine(depth + go.name + ": fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)); }
                else if (go.transform.childCount > 0) { sb.AppendLine(depth + go.name); }
            }
            // Duplicate names appear once for each button, in the same order FindButton uses for
            // its index.
            sb.AppendLine("Buttons: " + string.Join(", ", Buttons().Select(b => b.name)));
            return sb.ToString();
        }

        static int Depth(Transform t)
        {
            int depth = 0;
            // Walks up to the root, so a top-level object has depth 0.
            for (Transform p = t.parent; p != null; p = p.parent) { depth++; }
            return depth;
        }
        #endregion
    }
}
