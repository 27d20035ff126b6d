/// <summary>
/// Empty configuration class with only a default constructor and no data.
/// </summary>
public class AssistantConfig
{
	public AssistantConfig()
	{
	}
}
