/// <summary>
/// Exposes its screenManager field as a MainGame through GetEntries and SetScene.
/// </summary>
internal class SceneHolder : CarouselMenu
{
    public SceneHolder()
    {

    }

    public MainGame GetEntries()
    {
        return (MainGame)screenManager;
    }

    internal void SetScene(MainGame scene)
    {
        screenManager = scene;
    }
}
