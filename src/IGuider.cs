namespace Assets.UIPart.Scripts.Guider.Interfaces
{
    /// <summary>
    /// A step-by-step guide that GuiderManager registers under its name and runs for a view.
    /// </summary>
    public interface IGuider
    {
        /// <summary>
        /// The name the guide is registered and saved under.
        /// </summary>
        string GName { get; }

        /// <summary>
        /// True once the guide has run its last step; GuiderManager then drops it.
        /// </summary>
        bool IsEnd { get; }

        /// <summary>
        /// Sets the guide up and shows its current step.
        /// </summary>
        void Start();

        /// <summary>
        /// Moves to and shows the next step, after the player did what the last one asked.
        /// </summary>
        void DoNext();
    }
}
