// Stand-in for CommunityToolkit.Maui.Core's media types: IMediaElement, MediaElementState and the event args MainPage reads.
namespace CommunityToolkit.Maui.Core
{
    public interface IMediaElement
    {
    }
}

namespace CommunityToolkit.Maui.Core.Primitives
{
    public enum MediaElementState
    {
        None,
        Opening,
        Buffering,
        Playing,
        Paused,
        Stopped,
        Failed
    }

    public class MediaPositionChangedEventArgs : EventArgs
    {
        public MediaPositionChangedEventArgs(TimeSpan position) => Position = position;

        public TimeSpan Position { get; }
    }

    public class MediaStateChangedEventArgs : EventArgs
    {
        public MediaStateChangedEventArgs(MediaElementState previousState, MediaElementState newState)
        {
            PreviousState = previousState;
            NewState = newState;
        }

        public MediaElementState PreviousState { get; }
        public MediaElementState NewState { get; }
    }

    public class MediaFailedEventArgs : EventArgs
    {
        public MediaFailedEventArgs(string errorMessage) => ErrorMessage = errorMessage;

        public string ErrorMessage { get; }
    }
}
