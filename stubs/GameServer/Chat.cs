// Part of the game server stand-in: the chat area. chat/getServerInfo would give the chat server's
// address; there is none yet, so it answers ChatClosed and the game tries again later
// (GameNetwork.OnGetServerInfo).
namespace GameServer
{
    public static class Chat
    {
        [Handler("chat", "getServerInfo")]
        static Reply GetServerInfo(Request r)
        {
            return Reply.Error(ErrorCodes.ChatClosed);
        }
    }
}
