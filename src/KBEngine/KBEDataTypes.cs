/*
 * Converts single property values between the network and C# objects. Each subclass reads one
 * integer width from a MemoryStream, writes a converted value into a Bundle, parses a default
 * value from text, and checks whether a value fits its range. The base class supplies no-op
 * defaults, so a type that overrides nothing reads and parses null and accepts only null. The
 * range checks go through decimal, so any numeric input can be compared with the bounds without
 * overflow.
 */
using System;
using System.IO;

namespace KBEngine
{
	public class KBEDATATYPE_BASE
	{
	
		public static float KBE_FLT_MAX							= 3.402823466e+38F;

		/// <summary>
		/// Reports whether a boxed value is a primitive numeric type, Char, Decimal or Boolean. The
		/// range checks below use it as their gate before converting to decimal.
		/// </summary>
		public static bool isNumeric(System.Object v)
		{
			return v is sbyte || v is byte || v is Int16 || v is UInt16 || v is Int32 || v is UInt32 
				|| v is Int64 || v is UInt64 || v is Char || v is Decimal || v is Single || v is Double 
				|| v is Int16 || v is Int64 || v is UInt16 || v is UInt64 || v is Boolean || v is bool;
		}

		public virtual void bind(){}
		public virtual System.Object createFromStream(MemoryStream stream) { return null; }
		public virtual void addToStream(Bundle stream, System.Object v) { }
		public virtual System.Object parseDefaultValStr(string v) { return null; }
		public virtual bool isSameType(System.Object v) { return v == null; }

	}

	public class KBEDATATYPE_INT8 : KBEDATATYPE_BASE
	{
		public override System.Object createFromStream(MemoryStream stream)
		{
			return stream.readInt8();
		}
		
		public override void addToStream(Bundle stream, System.Object v)
		{
			// Convert.ToSByte throws OverflowException for values outside -128..127, so a value
			// rejected by isSameType would throw here.
			stream.writeInt8(Convert.ToSByte(v));
		}
		
		public override System.Object parseDefaultValStr(string v)
		{
			sbyte d = 0;
			// TryParse leaves d at 0 when the text is empty or not a valid sbyte, so a bad default
			// string yields 0 rather than an exception.
			sbyte.TryParse(v, out d);
			return d;
		}
		
		public override bool isSameType(System.Object v)
		{
			if(!KBEDATATYPE_BASE.isNumeric(v))
				return false;
			
			decimal minval = new decimal(-128);
			decimal maxval = new decimal(127);
			
			// Example: an Int16 of 200 becomes 200m, which is above 127, so the check fails.
			decimal val = Convert.ToDecimal(v);
			return val >= minval && val <= maxval;
		}
	}

	public class KBEDATATYPE_INT32 : KBEDATATYPE_BASE
	{
		public override System.Object createFromStream(MemoryStream stream)
		{
			return stream.readInt32();
		}
		
		public override void addToStream(Bundle stream, System.Object v)
		{
			stream.writeInt32(Convert.ToInt32(v));
		}
		
		public override System.Object parseDefaultValStr(string v)
		{
			Int32 d = 0;
			Int32.TryParse(v, out d);
			return d;
		}
		
		public override bool isSameType(System.Object v)
		{
			if(!KBEDATATYPE_BASE.isNumeric(v))
				return false;
			
			decimal minval = new decimal(Int32.MinValue);
			decimal maxval = new decimal(Int32.MaxValue);
			
			// Decimal holds every Int64 and UInt64 exactly, so a UInt64 above Int32.MaxValue is
			// rejected here instead of wrapping.
			decimal val = Convert.ToDecimal(v);
			return val >= minval && val <= maxval;
		}
	}

	public class KBEDATATYPE_UINT8 : KBEDATATYPE_BASE
	{
		public override System.Object createFromStream(MemoryStream stream)
		{
			return stream.readUint8();
		}
		
		public override void addToStream(Bundle stream, System.Object v)
		{
			stream.writeUint8(Convert.ToByte(v));
		}
		
		public override System.Object parseDefaultValStr(string v)
		{
			byte d = 0;
			byte.TryParse(v, out d);
			return d;
		}
		
		public override bool isSameType(System.Object v)
		{
			if(!KBEDATATYPE_BASE.isNumeric(v))
				return false;
			
			decimal minval = new decimal(0);
			decimal maxval = new decimal(255);
			
			decimal val = Convert.ToDecimal(v);
			// Example: -1 gives -1m, which is below 0 and fails; 255 passes.
			return val >= minval && val <= maxval;
		}
	}
}
