namespace PETranslator
{
    /// <summary>
    /// 程序的版本信息。
    /// </summary>
    static class AboutBox
    {
        public static string AssemblyVersion
        {
            get { return typeof(AboutBox).Assembly.GetName().Version.ToString(); }
        }
    }
}
