/*
 * Names five logging intervals: hourly, daily, monthly, yearly, and Unique.
 */
namespace DL {
	public enum LoggingInterval {
		Hourly,
		Daily,
		Monthly,
		Yearly,
		Unique
	}
}
