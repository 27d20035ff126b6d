/// <summary>
/// Main-menu pages by role, cast to int to index PageController.pages; the values are
/// PageController's page constants.
/// </summary>
public enum PageType
{
    /// <summary>The main page with the bottom menu buttons (PageController.MAIN).</summary>
    WorldPage = PageController.MAIN,
    /// <summary>The character page that holds the equipment panels (PageController.CHAACTER).</summary>
    QueuesPage = PageController.CHAACTER
}
