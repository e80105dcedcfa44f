namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Measuring direction of a channel. Values are the direction identifiers of the database table
	/// TDIRECTION_TYPES (the orbit pairs X/Y are 9/10 and 15/16); -1 means not set.
	/// </summary>
	public enum DirectionTypes
	{
		/// <summary>Direction not set.</summary>
		Undefined = -1,
		UnDefined = Undefined,
		Unknown = Undefined,
		None = Undefined,
		NONE = Undefined,
		Null = Undefined,
		DT_UNDEFINED = Undefined,
		drUndefined = Undefined,
		eNone = Undefined,
		/// <summary>Vertical.</summary>
		Vertical = 1,
		V = Vertical,
		Vert = Vertical,
		DirV = Vertical,
		axVertical = Vertical,
		drVertical = Vertical,
		eVertical = Vertical,
		/// <summary>Horizontal.</summary>
		Horizontal = 2,
		H = Horizontal,
		Horiz = Horizontal,
		DirH = Horizontal,
		axHorizontal = Horizontal,
		drHorizontal = Horizontal,
		eHorizontal = Horizontal,
		/// <summary>Axial.</summary>
		Axial = 3,
		A = Axial,
		DirA = Axial,
		axAxial = Axial,
		drAxial = Axial,
		eAxial = Axial,
		/// <summary>Orbit direction X.</summary>
		X = 9,
		DirX = X,
		Axis_X = X,
		/// <summary>Orbit direction Y.</summary>
		Y = 10,
		DirY = Y,
		Axis_Y = Y,
		/// <summary>Orbit direction X of the phase-marked pair.</summary>
		Xphasis = 15,
		/// <summary>Orbit direction Y of the phase-marked pair.</summary>
		YPhasis = 16,
		AP = Vertical,
		Axial1 = 18,
		Axial2 = 19,
		AxialEnd = 20,
		AxialSide = 21,
		Axis_Z = 22,
		BothDirections = 23,
		Combined = 24,
		DT_FUTURE_X = 25,
		DT_FUTURE_Y = 26,
		DT_PAST_X = 27,
		DT_PAST_Y = 28,
		Embedded = 29,
		Guide315 = 30,
		Guide45 = 31,
		HBearingCap = 32,
		HorizontalEnveloped = 33,
		Horizontal_Obsolete = 34,
		ModDirection = 35,
		Rad = Axial,
		Radial = 37,
		VBearingCap = 38,
		VerticalEnveloped = 39,
		Vertical_Obsolete = 40,
		XY = X,
		ZM = Horizontal,
		axDir135 = 43,
		axDir45 = 44,
		dr135 = 45,
		dr45 = 46
	}
}
