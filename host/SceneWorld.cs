static partial class Scenes
{
    static void BuildWorld(SceneContext ctx)
    {
    }
}
