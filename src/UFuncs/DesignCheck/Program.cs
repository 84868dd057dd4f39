/*
 * Registers DesignCheck as a UFunc that opens MainForm through one static instance.
 */
using TalvaZa.Attributes;

namespace TalvaZa.UFuncs.DesignCheck
{
    [UFunc("DesignCheck")]
    public class Program : UFuncWithForm<MainForm>
    {
        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
