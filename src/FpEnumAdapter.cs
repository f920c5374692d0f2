/*
 * Checks that a subclass has registered a string for every value of the enum type T, and that each
 * string equals that value's own name; the map is then dropped. Initialize clears the map, runs
 * the callback (which is expected to call AddEnumLabel), validates, and marks the type
 * initialized. The public conversions just delegate to System.Enum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


public class FpEnumAdapter<T> where T : struct

{
	/// <summary>
	/// Static fields are separate for each closed type T.
	/// </summary>
	static private bool mInitialized = false;
	static private SortedList<T,string> mEnumsToStrings = new SortedList<T,string>();



	protected static void AddEnumLabel( T aEnumLabel, string aStringRep )
	{
        // Once initialized, the map is null, so this guard also keeps later calls from touching
        // it.
        if ( !( mInitialized ) )
        	mEnumsToStrings[ aEnumLabel ] = aStringRep;
	}

	static private void ValidateInitialization()
	{
		string	lErrMsg = string.Empty;
		bool	lErrFlag = false;
		
		foreach ( T lEnumValue in Enum.GetValues( typeof( T ) ) )
		{
			if ( !( mEnumsToStrings.ContainsKey( lEnumValue ) ) )
			{
				lErrFlag = true;
				lErrMsg = lErrMsg + "Missing enum symbol: " + lEnumValue + ";\n";
			}
			else if ( mEnumsToStrings[ lEnumValue ] != lEnumValue.ToString() )
			{
				lErrFlag = true;
				lErrMsg = lErrMsg + "Incorrect string (\"" + mEnumsToStrings[ lEnumValue ] + "\") for symbol " + lEnumValue + ";\n";
			}
		}
		// Every missing or mismatched value is gathered first, so one exception lists them all.
		if ( lErrFlag )
			throw new Exception( "The Flash Player adapter for enum type " + typeof( T ).Name + " is not initialized correctly:\n" + lErrMsg );
	}



	public static void Initialize( EnumListInitialization aInitMethod )
	{
		if ( !( mInitialized ) )
		{
			mEnumsToStrings.Clear();
			if ( aInitMethod != null )
				aInitMethod();
		
			ValidateInitialization();

			mEnumsToStrings.Clear();
			// The map is never read after validation, since conversions go straight to Enum.
			mEnumsToStrings = null;
			mInitialized = true;
		}
	}



	/* 
	 * Public interface. The same as other enums.
	 */

	public static string ToString( T aEnumValue )
	{
		return aEnumValue.ToString();
	}

	public static T Parse( string aStringValue )
	{
		return (T)Enum.Parse( typeof( T ), aStringValue );
	}

	public static bool IsDefined( string aStringValue )
	{
		return Enum.IsDefined( typeof( T ), aStringValue );
	}

	public static bool IsDefined( T aEnumValue )
	{
		return Enum.IsDefined( typeof( T ), aEnumValue );
	}

	public static string[] GetNames()
	{
		return Enum.GetNames( typeof( T ) );
	}

	public static List<T> GetValues()
	{
		Array		lValues = Enum.GetValues( typeof( T ) );
		List<T>		lOut = new List<T>( lValues.Length );

		foreach( T lValue in lValues )
			lOut.Add( lValue );

		return lOut;
	}

	public static int Length
	{
		get { return Enum.GetValues( typeof( T ) ).Length; }
	}
}
