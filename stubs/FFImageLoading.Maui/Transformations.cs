// Stand-in for FFImageLoading's transformations: ITransformation and the rounded-corner CornersTransformation.
namespace FFImageLoading.Work
{
	public interface ITransformation
	{
		string Key { get; }
	}

	public enum LoadingPriority
	{
		Lowest = -10,
		Low = -5,
		Normal = 0,
		High = 5,
		Highest = 10
	}
}

namespace FFImageLoading.Transformations
{
	using FFImageLoading.Work;

	[Flags]
	public enum CornerTransformType
	{
		TopLeftCut = 0x1,
		TopRightCut = 0x2,
		BottomLeftCut = 0x4,
		BottomRightCut = 0x8,
		TopLeftRounded = 0x10,
		TopRightRounded = 0x20,
		BottomLeftRounded = 0x40,
		BottomRightRounded = 0x80,
		AllCut = TopLeftCut | TopRightCut | BottomLeftCut | BottomRightCut,
		AllRounded = TopLeftRounded | TopRightRounded | BottomLeftRounded | BottomRightRounded,
	}

	/// <summary>
	/// Only the settings and a cache key live here; nothing reshapes a bitmap, as FFImageLoading's
	/// CornersTransformation does.
	/// </summary>
	public class CornersTransformation : ITransformation
	{
		public double TopLeftCornerSize { get; set; }
		public double TopRightCornerSize { get; set; }
		public double BottomLeftCornerSize { get; set; }
		public double BottomRightCornerSize { get; set; }
		public CornerTransformType CornersTransformType { get; set; }

		/// <summary>The cache key part that tells this transformation's output apart.</summary>
		public string Key => $"CornersTransformation,{TopLeftCornerSize},{TopRightCornerSize},{BottomLeftCornerSize},{BottomRightCornerSize},{CornersTransformType}";
	}
}
