namespace ZenvoRo.Droid
{
    /// <summary>
    /// Told by KeyboardListener whether the soft keyboard is showing.
    /// </summary>
    public interface interfaceKeyboard
    {
        void OnKeyboardvisible(bool isVisible);
    }
}
