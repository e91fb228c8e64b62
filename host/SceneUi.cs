static partial class Scenes
{
    static void BuildUi(SceneContext ctx)
    {
    }
}
