// Stand-in for the networking library's message marker (Mirror.NetworkMessage): any struct that
// implements it can be sent over a connection to the handler registered for its type.
namespace Mirror
{
    public interface NetworkMessage { }
}
