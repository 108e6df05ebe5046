using System;
using System.Linq;
using System.Text;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common
{
	/// <summary>
	/// This holds the valve configuration information reported from a pump
	/// </summary>
	public class ML600Config
	{
		public bool IsDualInstrument;
		// if single instrument, dont create a right pump
		public ML600ValveTypes ValveLeftOrSingle;
		public ML600SyringeVolume VolumeLeftOrSingle;
		public ML600ValveTypes ValveRight;
		public ML600SyringeVolume VolumeRight;

		#region Constructors

		/// <summary>
		/// The Ctor for a Dual Instrument
		/// </summary>
		public ML600Config(bool pIsDual, ML600ValveTypes pLeftValve, ML600SyringeVolume pLeftVol,
			ML600ValveTypes pRightValve, ML600SyringeVolume pRightVolume)
		{
			IsDualInstrument = pIsDual;
			ValveLeftOrSingle = pLeftValve;
			VolumeLeftOrSingle = pLeftVol;
			ValveRight = pRightValve;
			VolumeRight = pRightVolume;
		}

		/// <summary>
		/// The Ctor for a Single Instrument
		/// </summary>
		public ML600Config(bool pIsDual, ML600ValveTypes pValve, ML600SyringeVolume pVol)
		: this(pIsDual, pValve, pVol, pValve, ML600SyringeVolume.v0)
		{
		}

		/// <summary>
		/// The ctor for a single instrument
		/// </summary>
		/// <param name="pIsDual"></param>
		/// <param name="pValve"></param>
		/// <param name="pVolInnl"></param>
		public ML600Config(bool pIsDual, ML600ValveTypes pValve, int pVolInnl)
			: this(pIsDual, pValve, ConvertToEnum(pVolInnl), pValve, ML600SyringeVolume.v0)
		{
		}

		//Ctor for a Dual Instrument
		public ML600Config(bool pIsDual, ML600ValveTypes pLeftValve, int pLeftVolInnl,
			ML600ValveTypes pRightValve, int pRightVolInnl)
		{
			IsDualInstrument = pIsDual;
			ValveLeftOrSingle = pLeftValve;
			VolumeLeftOrSingle = ConvertToEnum(pLeftVolInnl);
			ValveRight = pRightValve;
			VolumeRight = ConvertToEnum(pRightVolInnl);
		}

		#endregion

		/// <summary>
		/// The input is in nanoliters. Integer division gives microliters, which must match a
		/// member name: 2500000 gives "v2500", and anything under 1000 gives "v0". A value with no
		/// matching member, such as 3000000, makes Enum.Parse throw ArgumentException.
		/// </summary>
		private static ML600SyringeVolume ConvertToEnum(int pVol)
		{
			// the name of the enumeration is the capacity of
			// the syringe in microliters.
			// syringe volumes are stored in nanoliters
			ML600SyringeVolume _vol;
			int _volInMicroLiters = pVol / 1000;
			_vol = (ML600SyringeVolume)Enum.Parse(typeof(ML600SyringeVolume),
											"v" + _volInMicroLiters.ToString(),
											true);
			return _vol;
		}

		private string ConvertVolumeToStringInMicroLiters(ML600SyringeVolume pVol)
		{
			// the name of the enumeration is the capacity of
			// the syringe in micropliters.
			// syringe volumes are stored in nanoliters
			String _vol = pVol.ToString();
			// Drops the leading 'v', so v2500 displays as "2500".
			_vol = _vol.Substring(1);
			return _vol;
		}

		
		public static bool operator ==(ML600Config item1, ML600Config item2)
		{
			bool _isSame = true;
			// ReferenceEquals avoids calling this operator again while checking for null.
			if(ReferenceEquals(item1, item2))
				return true;
			if(ReferenceEquals(item1, null) || ReferenceEquals(item2, null))
				return false;
			// All five fields are compared, the right-side ones even for a single instrument. Two
			// single configs therefore differ if their unused right values differ.
			if(item1.IsDualInstrument != item2.IsDualInstrument)
				_isSame = false;
			if(item1.ValveLeftOrSingle != item2.ValveLeftOrSingle)
				_isSame = false;
			if(item1.VolumeLeftOrSingle != item2.VolumeLeftOrSingle)
				_isSame = false;
			if(item1.ValveRight != item2.ValveRight)
				_isSame = false;
			if(item1.VolumeRight != item2.VolumeRight)
				_isSame = false;
			return _isSame;
		}

		public static bool operator !=(ML600Config item1, ML600Config item2)
		{
			return !(item1 == item2);
		}

		public string GetDisplayString()
		{
			string _result = String.Empty;
			// The result is set only after the whole text is built. Any exception returns an empty
			// string, never partial text.
			try
			{
				StringBuilder _builder = new StringBuilder();
				// resources for all of the strings.
				StringResource _s = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource();

				_builder.AppendLine(String.Format("{0} {1}: {2} µL",
																	_s.GetStringWithStoredCulture("Left"),
																	_s.GetStringWithStoredCulture("txtVolume"),
																	ConvertVolumeToStringInMicroLiters(VolumeLeftOrSingle)));
				// The valve's member name is used as the resource key for its display text.
				_builder.AppendLine(String.Format("{0} {1}: {2}",
																	_s.GetStringWithStoredCulture("Left"),
																	_s.GetStringWithStoredCulture("txtConfiguration"),
																	_s.GetStringWithStoredCulture(ValveLeftOrSingle.ToString())));
				// Right-side lines appear only for a dual instrument.
				if(IsDualInstrument)
				{
					_builder.AppendLine(String.Format("{0} {1}: {2} µL",
																	_s.GetStringWithStoredCulture("Right"),
																	_s.GetStringWithStoredCulture("txtVolume"),
																	ConvertVolumeToStringInMicroLiters(VolumeRight)));
					_builder.AppendLine(String.Format("{0} {1}: {2}",
																	_s.GetStringWithStoredCulture("Right"),
																	_s.GetStringWithStoredCulture("txtConfiguration"),
																	_s.GetStringWithStoredCulture(this.ValveRight.ToString())));
				}
				_result = _builder.ToString();
			}
			catch(Exception)
			{

			}

			return _result;
		}
	}
}
