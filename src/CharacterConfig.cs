/*
 * Creates one shared CharacterConfig on first request and fills its character record from JSON.
 * ParserCharacterConfig reads id, sex, avatar, hp, atk and def in that order. Null text changes
 * nothing. If parsing or a cast fails, the error is logged and any fields already set stay as they
 * are. GetCharacterProperty returns the stored record.
 */
using LitJson;
using UnityEngine;

public  class CharacterConfig
{
    private static CharacterConfig m_Instance = null;

    private Fentedor.Charater.YYCharaterInfo m_character = new Fentedor.Charater.YYCharaterInfo();

    private static object m_Lock = new object();

    public static CharacterConfig GetInstance()
    {
        // The lock keeps two threads from each creating their own instance.
        lock (m_Lock)
        {
            if (m_Instance == null)
            {
                m_Instance = new CharacterConfig();
            }
            return CharacterConfig.m_Instance;
        }
    }

    public void ParserCharacterConfig(string txt)
    {
        if (txt != null)
        {
            try
            {
                JsonData jsonData = JsonMapper.ToObject(txt);
                m_character.m_id = (int) jsonData["id"];
                m_character.m_sex = (int) jsonData["sex"];
                m_character.m_avatar = jsonData["avatar"].ToString();
                m_character.m_hp = (int) jsonData["hp"];
                m_character.m_atk = (int) jsonData["atk"];
                m_character.m_def = (int) jsonData["def"];
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public Fentedor.Charater.YYCharaterInfo GetCharacterProperty()
    {
        return m_character;
    }
}
