using System.Globalization;

/// <summary>
/// One cell of a CSV table: its text, and the same text read as a number.
/// </summary>
public class CSVValue
{
    private readonly string strValue;

    public CSVValue(string value)
    {
        strValue = value;
    }

    public string StrValue
    {
        get { return strValue; }
    }

    /// <summary>
    /// The cell as a whole number; a decimal is cut to its whole part, and text that is no number
    /// (an empty cell too) gives 0.
    /// </summary>
    public int IntValue
    {
        get
        {
            int i;
            if (int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            return (int)FloatValue;
        }
    }

    /// <summary>
    /// The cell as a decimal number (with a '.' point); text that is no number gives 0.
    /// </summary>
    public float FloatValue
    {
        get
        {
            float f;
            if (float.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                return f;
            }
            return 0f;
        }
    }

    public override string ToString()
    {
        return strValue;
    }
}
