/*
 * Filter kinds numbered from 0 (Off) to 9, with Max as the last member.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum FilterType
	{
		Off = 0,
		LPF = 1,
		HPF = 2,
		LPS = 3,
		HPS = 4,
		RES = 5,
		REJ = 6,
		ROT = 7,
		BND = 8,
		Max = 9
	}
}
