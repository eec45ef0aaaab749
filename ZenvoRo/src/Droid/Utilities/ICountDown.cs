namespace ZenvoRo.Droid.Utilities
{
    /// <summary>
    /// Receives the ticks and the finish of a CountDown.
    /// </summary>
    public interface ICountDown
    {
        void OnTick();
        void OnTimerFinish();
    }
}
