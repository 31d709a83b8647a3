/*
 * Command states and VISCA packet byte constants used to frame commands and inquiries.
 */
namespace Solrovan.ManCamSystem.Objects.Driver
{
	public enum VISCACommandState
	{
		Undefined = 0, //неопределено
		Accepted  = 1, //комманда принята
		Completed = 2, //завершилась без ошибок
		Error     = 3, //завершилась с ошибкой
	}

	/// <summary>
	/// Backed by byte, so each member casts straight into a packet byte. The command, inquiry and
	/// terminator markers come first, followed by the category codes.
	/// </summary>
	public enum VISCA_FORMATTING : byte
	{
		VISCA_COMMAND           = 0x01,
		VISCA_INQUIRY           = 0x09,
		VISCA_TERMINATOR        = 0xFF,

		VISCA_CATEGORY_INTERFACE    = 0x00,
		VISCA_CATEGORY_CAMERA1      = 0x04,
		VISCA_CATEGORY_PAN_TILTER   = 0x06,
		VISCA_CATEGORY_CAMERA2      = 0x07
	}
}
