namespace USpeak.Interface
{
    /// <summary>
    /// Decides when the local player's voice is sent, e.g. DefaultTalkController's push-to-talk key.
    /// </summary>
    public interface IUSpeakTalkController
    {
        /// <summary>Draws the controller's settings in the inspector.</summary>
        void OnInspectorGUI();

        /// <summary>Called each time audio is ready to go; true sends it.</summary>
        bool ShouldSend();
    }
}
