// Stand-in of Unity's UI: texts and an input field that can take focus.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component
    {
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
    }
}
