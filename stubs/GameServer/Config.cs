// Part of the game server stand-in: the hot-update area - hotUpdate/checkCfgUpdate and the download of
// the config zip it points to.
using System;
using LitJson;

namespace GameServer
{
    public static class Config
    {
        public const string ZipPath = "/config/";

        /// <summary>
        /// checkCfgUpdate {cfgVer}: when the game's version is older than the stand-in's (or not a
        /// number), needup 1 with the new cfgVer and the cfgurl of the zip; else needup 0.
        /// </summary>
        [Handler("hotUpdate", "checkCfgUpdate", NeedsAccount = false)]
        static Reply CheckCfgUpdate(Request r)
        {
            string mine = r.Server.Tables.ConfigVersion();
            string theirs = r.Str("cfgVer");
            long have, want;
            bool older = !long.TryParse(theirs, out have) || !long.TryParse(mine, out want) || have < want;
            JsonData body = Json.Obj();
            body["cfgVer"] = mine;
            if (older && mine != "0")
            {
                body["needup"] = 1;
                body["cfgurl"] = r.Server.BaseUrl.TrimEnd('/') + ZipPath + mine + ".zip";
            }
            else body["needup"] = 0;
            return Reply.Ok(body);
        }

        /// <summary>GET /config/&lt;version&gt;.zip: the config files as they are now.</summary>
        [Download(ZipPath)]
        static Download ConfigZip(Server server, string rest)
        {
            if (!rest.EndsWith(".zip", StringComparison.Ordinal)) return null;
            return new Download { ContentType = "application/zip", Bytes = server.Tables.ConfigZip() };
        }
    }
}
