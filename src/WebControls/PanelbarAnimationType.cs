namespace Telerik.WebControls
{
	/// <summary>
	/// Specifies Expanding and Collapsing animations.
	/// </summary>
	public enum PanelbarAnimationType 
	{
		/// <summary>None</summary>
		None,
		/// <summary>Linear</summary>
		Linear,
		/// <summary>InQuad</summary>
		InQuad,
		/// <summary>OutQuad</summary>
		OutQuad,
		/// <summary>InOutQuad</summary>
		InOutQuad,
		/// <summary>InCubic</summary>
		InCubic,
		/// <summary>OutCubic</summary>
		OutCubic,
		/// <summary>InOutCubic</summary>
		InOutCubic,
		/// <summary>InQuart</summary>
		InQuart,
		/// <summary>OutQuart</summary>
		OutQuart,
		/// <summary>InOutQuart</summary>
		InOutQuart,
		/// <summary>InQuint</summary>
		InQuint,
		/// <summary>OutQuint</summary>
		OutQuint,
		/// <summary>InOutQuint</summary>
		InOutQuint,
		/// <summary>InSine</summary>
		InSine,
		/// <summary>OutSine</summary>
		OutSine,
		/// <summary>InOutSine</summary>
		InOutSine,
		/// <summary>InExpo</summary>
		InExpo,
		/// <summary>OutExpo</summary>
		OutExpo,
		/// <summary>InOutExpo</summary>
		InOutExpo,
		/// <summary>InBack</summary>
		InBack,
		/// <summary>OutBack</summary>
		OutBack,
		/// <summary>InOutBack</summary>
		InOutBack,
		/// <summary>InBounce</summary>
		InBounce,
		/// <summary>OutBounce</summary>
		OutBounce,
		/// <summary>InOutBounce</summary>
		InOutBounce,
		/// <summary>InElastic</summary>
		InElastic,
		/// <summary>OutElastic</summary>
		OutElastic,
		/// <summary>InOutElastic</summary>
		InOutElastic
	}
}
