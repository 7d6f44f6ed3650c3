/*
 * Job status codes as single-bit flags, one bit per state, plus group masks that OR states
 * together, so a status can be classified with a bitwise AND against a group.
 */
namespace cs_wfapp
{
	public class NexusDefines
	{
		public const int NEX_JOB_QUEUE             =   0x00001;
		public const int NEX_JOB_PREPARING         =   0x00002;
		public const int NEX_JOB_STARTING          =   0x00004;
		public const int NEX_JOB_STARTED           =   0x00008;
		public const int NEX_JOB_PAUSING           =   0x00010;
		public const int NEX_JOB_PAUSED            =   0x00020;
		public const int NEX_JOB_RESUMING          =   0x00040;
		public const int NEX_JOB_STOPPING          =   0x00080;
		public const int NEX_JOB_STOPPED           =   0x00100;
		public const int NEX_JOB_COMPLETED         =   0x00200;
		public const int NEX_JOB_ERROR             =   0x00400;
		public const int NEX_JOB_INVALID           =   0x00800;

		/// <summary>
		/// Example: NEX_JOB_PAUSED (0x20) AND JOBS_ACTIVE (0xFC) is nonzero, so a paused job counts
		/// as active; JOBS_FAILED is 0xD00 and includes NEX_JOB_STOPPED.
		/// </summary>
		public const int JOBS_ACTIVE               =  (NEX_JOB_STARTING | NEX_JOB_STARTED | NEX_JOB_PAUSING | NEX_JOB_PAUSED | NEX_JOB_RESUMING | NEX_JOB_STOPPING);
		public const int JOBS_FAILED               =  (NEX_JOB_STOPPED | NEX_JOB_ERROR | NEX_JOB_INVALID);
		public const int JOBS_COMPLETED            =  NEX_JOB_COMPLETED;
		public const int JOBS_QUEUED               =  (NEX_JOB_PREPARING | NEX_JOB_QUEUE);

	}
}
