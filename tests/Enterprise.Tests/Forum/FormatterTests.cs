/*
 * Checks Formatter's width-based title cutting and its barred-word check for registration names.
 */
using DorraRo.Components;
using Xunit;

namespace Enterprise.Tests.Forum
{
    public class FormatterTests
    {
        [Fact]
        public void TitlesAreCutByWidthWithWideCharactersCountingTwo()
        {
            Assert.Equal("abc", Formatter.Left("abc", 3));
            Assert.Equal("abc...", Formatter.Left("abcd", 3));
            // "论坛" has width 4, over the limit of 3. Only the first character (width 2) fits
            // before the cut, so "..." follows it.
            Assert.Equal("论...", Formatter.Left("论坛", 3));
            Assert.Equal(4, Formatter.Length("论坛"));
        }

        [Fact]
        public void RegistrationNamesWithABarredWordAreFound()
        {
            Assert.True(Formatter.HasUnRegWords("TheAdmin", "admin,root"));
            // The empty entry between the two commas must not match every name.
            Assert.False(Formatter.HasUnRegWords("guest", "admin,,root"));
            Assert.False(Formatter.HasUnRegWords("admin", ""));
        }
    }
}
