/*
 * Base class for components that write a formatted value into a Text, reusing one StringBuilder.
 * Whenever a new value is shorter than the last, the builder is padded with null characters up to
 * its capacity, so shorter values keep the string at the same length.
 */
using System.Text;
using Zenrovan.Utility;
using UnityEngine;
using UnityEngine.UI;

namespace Zenrovan.UI
{
	[ RequireComponent( typeof( Text ) ) ]
	public abstract class UIDisplay : MonoBehaviour
	{
		protected const char NULL_CHAR = '\0';

		[ Tooltip( "The format to set for the string" ) ]
		[ SerializeField ]
		protected string format = "{0:0.00}";

		[ Tooltip( "The max length that we expect the string to be" ) ]
		[ SerializeField ]
		protected int capacity = 10;

		private Text display;
		private StringBuilder textBuilder;
		private int oldLength;

		protected virtual void Awake()
		{
			display = GetComponent< Text >();

			textBuilder = new StringBuilder( capacity );

			FillBuilder();
		}

		protected void SetDisplayText< A >( A value )
			where A : System.IConvertible
		{
			// oldLength is the padded length from the previous call, for example 10 with the
			// default capacity; a new value of "1.00" has length 4, so it is padded back to 10.
			oldLength = textBuilder.Length;

			textBuilder.Length = 0;
			textBuilder.ConcatFormat( format, value );

			if ( textBuilder.Length < oldLength )
			{
				FillBuilder();
			}

			display.text = textBuilder.ToString();
		}

		private void FillBuilder()
		{
			for ( int i = textBuilder.Length; i < textBuilder.Capacity; i++ )
			{
				textBuilder.Append( NULL_CHAR );
			}
		}
	}
}
