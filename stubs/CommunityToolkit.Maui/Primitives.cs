// Stand-in for CommunityToolkit.Maui.Core's media types: IMediaElement, MediaElementState and the event args of MainPage's handlers.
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
    }

    public class MediaStateChangedEventArgs : EventArgs
    {
    }

    public class MediaFailedEventArgs : EventArgs
    {
    }
}
