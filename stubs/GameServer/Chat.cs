// Part of the game server stand-in: the chat area over HTTP. chat/getServerInfo gives the address
// and port of the chat server (ChatServer, started on first use); chat/broadcast and chat/guildMsg
// {gid, chnl, msg, name} (ChatLogic.SendMsg; msg URI-escaped) are relayed through it to the
// logged-in clients, under the sender's name as the record has it.
using LitJson;

namespace GameServer
{
    public static class Chat
    {
        /// <summary>getServerInfo: {addr, port} of the chat server; ChatClosed when it cannot run (the game tries again later).</summary>
        [Handler("chat", "getServerInfo")]
        static Reply GetServerInfo(Request r)
        {
            ChatServer chat = r.Server.Chat;
            if (chat == null) return Reply.Error(ErrorCodes.ChatClosed);
            JsonData body = Json.Obj();
            body["addr"] = ChatServer.Addr;
            body["port"] = chat.Port;
            return Reply.Ok(body);
        }

        /// <summary>broadcast {chnl, msg}: a world message to the clients of the channel.</summary>
        [Handler("chat", "broadcast")]
        static Reply Broadcast(Request r)
        {
            string msg = r.Str("msg");
            if (string.IsNullOrEmpty(msg)) return Reply.Error(ErrorCodes.ChatEmpty);
            ChatServer chat = r.Server.Chat;
            if (chat == null) return Reply.Error(ErrorCodes.ChatClosed);
            chat.Broadcast(r.Int("chnl"), r.Account.Name, msg, r.Account.Uid);
            return Reply.Ok();
        }

        /// <summary>guildMsg {msg}: a message to the members of the sender's guild.</summary>
        [Handler("chat", "guildMsg")]
        static Reply GuildMsg(Request r)
        {
            string msg = r.Str("msg");
            if (string.IsNullOrEmpty(msg)) return Reply.Error(ErrorCodes.ChatEmpty);
            if (r.Account.Guild == 0) return Reply.Error(ErrorCodes.GuildNone);
            ChatServer chat = r.Server.Chat;
            if (chat == null) return Reply.Error(ErrorCodes.ChatClosed);
            chat.GuildMsg(r.Account.Guild, r.Account.Name, msg, r.Account.Uid);
            return Reply.Ok();
        }
    }
}
