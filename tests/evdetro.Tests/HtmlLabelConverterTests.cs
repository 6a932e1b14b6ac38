/*
 * Checks that ProcessString cuts a string into ordered sections, each either plain text or a link.
 */
using System.Linq;
using evdetro.Services;
using Xunit;

namespace evdetro.Tests
{
    public class HtmlLabelConverterTests
    {
        [Fact]
        public void LinksBecomeTheirOwnSectionsBetweenPlainText()
        {
            var sections = new HtmlLabelConverter().ProcessString("см. https://example.org/a, и www.x");

            Assert.Equal(new[] { "см. ", "https://example.org/a,", " и www.x" }, sections.Select(s => s.Text));
            Assert.Equal(new[] { null, "https://example.org/a,", null }, sections.Select(s => s.Link));
        }
    }
}
