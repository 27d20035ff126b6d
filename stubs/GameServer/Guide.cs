// Part of the game server stand-in: the tutorial area - newguide/getNewGuide and setNewGuide, which keep
// the map {guideName: {step, end}} that GuiderData saves.
using System;
using LitJson;

namespace GameServer
{
    public static class Guide
    {
        /// <summary>getNewGuide: the saved map ({} when nothing is saved).</summary>
        [Handler("newguide", "getNewGuide")]
        static Reply GetNewGuide(Request r)
        {
            return Reply.Ok(Json.Copy(r.Account.Guide));
        }

        /// <summary>setNewGuide {data}: data is the map as JSON text ("[]" when empty); it replaces the saved one.</summary>
        [Handler("newguide", "setNewGuide")]
        static Reply SetNewGuide(Request r)
        {
            JsonData map;
            try
            {
                map = r.Data.ContainsKey("data") && r.Data["data"] != null && r.Data["data"].IsObject
                    ? Json.Copy(r.Data["data"])
                    : JsonMapper.ToObject(r.Str("data") ?? "{}");
            }
            catch (Exception)
            {
                return Reply.Error(ErrorCodes.Failed, "setNewGuide data is not JSON");
            }
            if (map.IsArray && map.Count == 0) map = Json.Obj();
            if (!map.IsObject) return Reply.Error(ErrorCodes.Failed, "setNewGuide data is not a map");
            r.Account.Guide = map;
            return Reply.Ok();
        }
    }
}
