/*
 * Holds one IDataGetStrategy<T>, chosen by reflection when the object is built, and forwards
 * GetData calls to it. The enum member's name is appended to "Fentedor.LotteryMoudle.", so each
 * EDataGetType member must carry the exact name of a class in that namespace. That class must
 * implement IDataGetStrategy<T> and have a public parameterless constructor. For example,
 * LotteryPanlDataTool resolves to Fentedor.LotteryMoudle.LotteryPanlDataTool.
 */
using System;

namespace Fentedor.LotteryMoudle
{
    using System;

    public class DataGetTools<T>
    {
        private IDataGetStrategy<T> concreateDataGetter;

        public DataGetTools(EDataGetType eDataGettype)
        {
            concreateDataGetter = GetConcreteDataGetter(eDataGettype);
        }

        /// <summary>
        /// 根据枚举获取具体的数据获取器
        /// </summary>
        /// <param name="eDataGettype"></param>
        /// <returns></returns>
        private IDataGetStrategy<T> GetConcreteDataGetter(EDataGetType eDataGettype)
        {
            IDataGetStrategy<T> dataGetStrategy = null;
            string tempStr = "Fentedor.LotteryMoudle." + eDataGettype.ToString();
            try
            {
                // With throwOnError false, an unknown name gives null, and CreateInstance then
                // throws. That case, and a type that does not implement IDataGetStrategy<T>, both
                // end in the catch below, which drops the original exception for a generic one.
                Type concreateType = Type.GetType(tempStr, false, false);
                dataGetStrategy = (IDataGetStrategy<T>)Activator.CreateInstance(concreateType);
            }
            catch (Exception)
            {
                throw new Exception(LotteryMoudleDefins.GetMoudleAndClassName(GetType()) + "->实例化具体的数据获取器失败!");
            }
            return dataGetStrategy;
        }

        /// <summary>
        /// 根据具体的数据获取器获得数据
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public T GetData(string path)
        {
            if (concreateDataGetter != null)
            {
                return concreateDataGetter.GetFileData(path);
            }
            else
            {
                UnityEngine.Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(GetType()) + "concreateDataGetter == null，数据获取失败！");
                return default(T);
            }
        }
    }
}
