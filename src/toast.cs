using System;
using System.Timers;
using System.Xml;
using Microsoft.Win32;

namespace  toast
{
   
    /// <summary>
    /// Hands out quotes loaded from an XML file
    /// </summary>
	public class messengerQ 
	{

        private string type = "sequential";
        public bool settings;
        public int delay = 60;
        public string file;

        private XmlDocument source = new XmlDocument();

        // random number generator for the random order.
        private Random rndNumbers = new Random();

        // the list of quotes
        private XmlNodeList nodes;

        // the current node
        private int currentNode;

        // keeps track of whether the the list has been cycled
        private int reloads;


		public int getCurrent()
		{
			return(currentNode);
		}

		public int getCount()
		{
            if ( nodes != null )
            {
                return ( nodes.Count );
            }
            return ( 0 );
		}

		public int getReloads()
		{
            return ( reloads );
		}

		public string getNext()
		{
            // Without a successful loadFile, nodes may be null or empty, so the marker text is
            // returned instead of reading the list.
            if ( settings && nodes.Count > 0 )
            {
                // get the quote.
                XmlNode thisNode = nodes.Item(currentNode);

                // determine the next quote.
                if (type == "sequential")
                {
                    currentNode++;
                    // if we've gone through the entire list.
                    if ( currentNode > nodes.Count - 1 )
                    {
                        currentNode = 0;
                        reloads++;
                    }
                }
                else if ( type == "random" )
                {
                    // Random order never wraps, so reloads stays at 0. Quotes may repeat at once.
                    currentNode = rndNumbers.Next( nodes.Count );
                }
                // Returns the quote picked before the index moved, so the first call gives the
                // starting quote. A quote element with no text gives an empty string.
                return ( thisNode.InnerText );
            }
            return ( "[[Config error]]" );
        } // end-getNext.

		public void loadFile()
		{
			try
			{
				// assume sequential list.
				type = "sequential";

				// Create the document.
                source.Load( file );
                // Set before the quotes are read, but the catch clears it again, so settings stays
                // true only when the whole load finished.
                settings = true;
                nodes = source.GetElementsByTagName( "quote" );

                // Only an attribute named "type" with text content changes the order; any other
                // value leaves both the sequential and random branches unused, so getNext keeps
                // returning the same quote.
                if ( source.DocumentElement.Attributes.GetNamedItem( "type" ) != null  
                        &&   source.DocumentElement.Attributes.GetNamedItem( "type" ).HasChildNodes == true  )
                {
                    type = source.DocumentElement.Attributes.GetNamedItem( "type" ).Value;
                }

                if (type == "sequential")
                {
                    // find the starting point.
                    currentNode = 0; // start at the beginning cause it's sequential.
                }
                if (type == "random")
                {
                    // An empty quote list gives Next(0), which returns 0, and getNext then returns
                    // the marker text.
                    currentNode = rndNumbers.Next( nodes.Count );
                }

                reloads = 0;
			}
			catch( Exception e)
			{
				// Any failure to load or parse ends up here and turns getNext off.
				Console.WriteLine("{0} Exception caught." , e );
                settings = false;
            }
        } // end-loadFile.

    } // end-class messengerQ.

    /// <summary>
    /// Turn PSM on/off
    /// </summary>
    public class PSMMode
    {
        // this is the master registry key.
        private const string REGKEY = "Software\\Microsoft\\MSNMessenger\\PerPassportSettings\\";

        // the registry value for setting PSM to on/off.
        private const string REGVALUE = "PSMMode";

        // the setting we eventually find.
		private int set;
        private string designator;

		// Get the setting
		public int getSetting()
		{
			return( set );
		}


		//
		// Class Constructor
		//
		// set the defaults and load the setting.
		//
		public PSMMode()
		{
			set = 0;
            designator = "";
			this.loadSetting();

		} // end-PSMMode Constructor.


		//
		// loadSetting will get the desired setting from the windows registry.
		//
		// return: void
		//
		private void loadSetting()
		{
            // initialize the regKey object.
            RegistryKey regKey;

            // make sure the parent key exists.
			regKey = Registry.CurrentUser.OpenSubKey(REGKEY);

            if ( regKey != null )
            {
                // loop through all valid subkeys in the passport branch.
                foreach( string k in regKey.GetSubKeyNames() )
                {
                    // try the next key.
                    if ( this.tryKey(k) == true)
                    {
                        break;
                    }
                }

                // close the reg key, safety first.
                regKey.Close();
            } // end-if( regKey != null).

		} // end-loadSetting.



		//
		// tryKey will try the next key in the sub-tree.
		//
		// PARAM: the key name.
        // return: true of we succeed.
		//
		private bool tryKey( string sKey )
		{
			// first attempt to get the key. if we can't then false.
            RegistryKey k = Registry.CurrentUser.OpenSubKey( REGKEY + @"\" + sKey );
            // A subkey that can't be opened is skipped, and the search moves on to the next one.
            if ( k == null )
            {
                return( false );
            }

			// look for the "PSMMode" value. if found we're done.
			foreach( string v in k.GetValueNames() )
			{
				// have we found the master key?
                if ( v == REGVALUE )
                {
				    // load the value
				    set = (int)k.GetValue( v );
                        
				    // save the designator.
				    designator = sKey;
                        
				    // close up the key.
				    k.Close();
                        
				    // we found our key.
				    return ( true );
                }

			} // end-foreach.
            k.Close();
            return ( false );

		} // end-tryKey.


		//
		// setOn will enable PSM
		//
		public bool setOn()
		{
			return( this.saveSetting( 1 ) );

		} // end-setOn.


		//
		// setOff will disable PSM
		//
		public bool setOff()
		{
			return( this.saveSetting( 0 ) );

		} // end-setOff.


		//
		// saveSetting will save the desired setting to the windows registry.
		//
		// PARAM: the desired status
		// return: true if successful.
		//
		private bool saveSetting( int value )
		{
			// open the key for writing; with no passport found there is none to open.
			RegistryKey r = ( designator != "" ) ? Registry.CurrentUser.OpenSubKey( REGKEY + @"\" + designator, true ) : null;
                
			// get the key, it should always exist.
			try
			{
				// A null key from OpenSubKey also lands in the catch, so the user is shown the
				// manual steps.
				r.SetValue( REGVALUE, value );
			}
			catch( Exception )
			{
				System.Windows.Forms.MessageBox.Show( "Registry key containing Status could not be updated.\n\n" +
					"Manually change Status within Messenger under the Tools\\Options menu\n\n" +
					"\"Show song information from Windows Media Player as a personal message\"",
					"Unable to complete task" );
                return( false );
			} // end-try
           
            // close up the key
            r.Close();
            // True only after the value has been written.
            return ( true );

		} // end-saveSetting.


    } // end-PSMMode.


} // end-toast.
