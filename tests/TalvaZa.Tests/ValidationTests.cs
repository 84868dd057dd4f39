using System;
using System.IO;
using TalvaZa.Utilities;
using Xunit;

namespace TalvaZa.Tests
{
    public class ValidationTests : Drives
    {
        [Fact]
        public void Input_ReadsTheFirstSectionAndRefusesTheEndTagInsideIt()
        {
            string path = Path.Combine(Root, "control.txt");
            File.WriteAllLines(path, new[] { "x", ":MAC:", "A1", "B2", ":END MAC:", ":MAC:", "C3", ":END MAC:" });
            Assert.Equal(new[] { "A1", "B2" }, Validation.Input(path, ":MAC:", ":END MAC:"));

            File.WriteAllLines(path, new[] { ":MAC:", "A1", ":END:", ":END MAC:" });
            Assert.Throws<Exception>(() => Validation.Input(path, ":MAC:", ":END MAC:"));
        }
    }
}
