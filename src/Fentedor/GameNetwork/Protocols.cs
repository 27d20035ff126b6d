/*
 * Names the cmd strings exchanged with the chat server. Request and reply names share a value
 * where the server echoes a command, such as logout, talk, broadcast and clientMsg.
 */
namespace Fentedor.GameNetwork
{
    public class Protocols
    {
        public const string CLIENT_REQ_LOGIN = "login";
        public const string CLIENT_REQ_LOGOUT = "logout";
        public const string CLIENT_REQ_CHAT_TALK = "talk";
        public const string CLIENT_REQ_CHAT_BROADCAST = "broadcast";
        public const string CLIENT_REQ_HEARTBEAT = "ping";
        public const string CLIENT_REQ_UNDEFINE_MSG = "clientMsg";
        

        /// <summary>
        /// These values must match the literal strings that GameNetwork.Handle_cmd and ClientSocket
        /// compare and set, since that code uses literals rather than these constants.
        /// </summary>
        public const string ClIENT_ACK_CONNECT_SUCC = "connect_succ";
        public const string CLIENT_ACK_LOGIN = "loginReply";
        public const string CLIENT_ACK_LOGOUT = "logout";
        public const string ClIENT_ACK_TALK = "talk";
        public const string CLIENT_ACK_BROADCASTREPLY = "broadcastReply";
        public const string CLIENT_ACK_BROADCAST = "broadcast";
        public const string CLIENT_ACK_GUILDMSG = "guildMsg";
        public const string CLIENT_ACK_UNDEFIN_MSG = "clientMsg";
    }
}
