/*
 * Reads a named config through InitData.GetOriginalConfigText with a ".txt" extension and maps the
 * text into T with LitJson; mapping errors are not caught here.
 */
using LitJson;
using Fentedor.LotteryMoudle;

namespace Fentedor.LotteryMoudle
{
    public class JsonReadUtils
    {
        public static T getObjectByJson<T>(string name)
        {
            T t = default(T);
            string configTextString = InitData.GetOriginalConfigText(name, ".txt");
            t = JsonMapper.ToObject<T>(configTextString);

            return t;
        }
    }
}
