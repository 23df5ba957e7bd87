// Stand-in for the XInputDotNetPure pad library: no device is read; the host sets each pad's state
// in GamePad.States. Not the library's code, written from what src/ calls.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    /// <summary>Released is the default, so a fresh state reads released.</summary>
    public enum ButtonState { Released, Pressed }

    public struct GamePadButtons
    {
        public ButtonState Start, A, B;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left;

        public struct StickValue
        {
            public float X;
        }
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        /// <summary>One state per pad, set by the host.</summary>
        public static readonly GamePadState[] States = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex) => States[(int)playerIndex];
    }
}
