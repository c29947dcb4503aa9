/*
 * Checks the quote loader by writing XML to a temporary file, loading it and asserting on what
 * successive getNext calls return. Sequential files wrap back to the first quote and count a
 * reload, while random files give quotes from the file without reloads. A missing file, or one
 * with no quotes, gives the config error text.
 */
using System.IO;
using toast;
using Xunit;

namespace tests
{
    public class messengerQTests
    {
        // writes the quote file, loads it and removes it again.
        private static messengerQ load( string xml )
        {
            string path = Path.GetTempFileName();
            File.WriteAllText( path, xml );
            messengerQ q = new messengerQ();
            q.file = path;
            q.loadFile();
            // The file is deleted as soon as loadFile returns, so the asserts that follow run with
            // the file gone.
            File.Delete( path );
            return ( q );
        }

        [Fact]
        public void sequentialWrapsToFirstAndCountsReload()
        {
            messengerQ q = load( "<quotes><quote>one</quote><quote>two</quote></quotes>" );

            Assert.Equal( 2, q.getCount() );
            Assert.Equal( "one", q.getNext() );
            Assert.Equal( 1, q.getCurrent() );
            Assert.Equal( "two", q.getNext() );
            // With two quotes the position runs 1, then 0 after the second call, and that wrap
            // counts as one reload.
            Assert.Equal( 0, q.getCurrent() );
            Assert.Equal( 1, q.getReloads() );
            Assert.Equal( "one", q.getNext() );
        }

        [Fact]
        public void declarationOtherAttributeAndEmptyQuoteLoad()
        {
            messengerQ q = load( "<?xml version=\"1.0\"?><quotes lang=\"en\"><quote>one</quote><quote/></quotes>" );

            Assert.Equal( "one", q.getNext() );
            Assert.Equal( "", q.getNext() );
        }

        [Fact]
        public void randomGivesQuotesOfTheFileWithoutReloads()
        {
            messengerQ q = load( "<quotes type=\"random\"><quote>one</quote><quote>two</quote><quote>three</quote></quotes>" );

            // Ten draws only check that each quote belongs to the file, not their order or spread.
            for ( int i = 0; i < 10; i++ )
            {
                Assert.Contains( q.getNext(), new[] { "one", "two", "three" } );
            }
            Assert.Equal( 0, q.getReloads() );
        }

        [Fact]
        public void missingFileOrNoQuotesGiveConfigError()
        {
            messengerQ q = new messengerQ();
            q.file = Path.Combine( Path.GetTempPath(), "no-such-quotes.xml" );
            q.loadFile();

            Assert.Equal( "[[Config error]]", q.getNext() );
            Assert.Equal( "[[Config error]]", load( "<quotes></quotes>" ).getNext() );
        }
    }
}
