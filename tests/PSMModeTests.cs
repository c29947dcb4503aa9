using System;
using Microsoft.Win32;
using toast;
using Xunit;

namespace tests
{
    // Makes Messenger's keys itself; setOn / setOff are only called where the key exists,
    // so the modal message box never opens.
    public class PSMModeTests : IDisposable
    {
        private const string MESSENGER = "Software\\Microsoft\\MSNMessenger";
        private const string PASSPORTS = MESSENGER + "\\PerPassportSettings\\";

        public PSMModeTests()
        {
            Registry.CurrentUser.DeleteSubKeyTree( MESSENGER, false );
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree( MESSENGER, false );
        }

        // sets a value under a passport subkey and closes it, so that it is saved.
        private static void setValue( string name, string value, int data )
        {
            using ( RegistryKey k = Registry.CurrentUser.CreateSubKey( PASSPORTS + name ) )
            {
                k.SetValue( value, data );
            }
        }

        private static object getValue( string name )
        {
            using ( RegistryKey k = Registry.CurrentUser.OpenSubKey( PASSPORTS + name ) )
            {
                return ( k.GetValue( "PSMMode" ) );
            }
        }

        [Fact]
        public void readsSettingOfPassport()
        {
            setValue( "alice", "PSMMode", 1 );

            Assert.Equal( 1, new PSMMode().getSetting() );
        }

        [Fact]
        public void setOnAndOffWriteTheSetting()
        {
            setValue( "alice", "PSMMode", 0 );

            Assert.True( new PSMMode().setOn() );
            Assert.Equal( 1, new PSMMode().getSetting() );
            Assert.True( new PSMMode().setOff() );
            Assert.Equal( 0, new PSMMode().getSetting() );
        }

        [Fact]
        public void passportWithoutSettingIsSkipped()
        {
            setValue( "alice", "Other", 5 );
            setValue( "bob", "Other", 5 );
            // the setting goes to the passport that is searched last.
            string[] names = Registry.CurrentUser.OpenSubKey( PASSPORTS ).GetSubKeyNames();
            setValue( names[1], "PSMMode", 1 );

            PSMMode psm = new PSMMode();
            Assert.Equal( 1, psm.getSetting() );
            Assert.True( psm.setOff() );
            Assert.Equal( 0, getValue( names[1] ) );
            Assert.Null( getValue( names[0] ) );
        }
    }
}
