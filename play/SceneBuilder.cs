namespace Play
{
    public static class SceneBuilder
    {
        public static string Build(int index)
        {
            return "Scene" + index;
        }
    }
}
