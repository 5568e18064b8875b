/*
 * Log severities; TraceLine sends each as its single-digit number.
 */
namespace Garranix.Classes
{
	public enum LogType
	{ 
	    Info=0
	    ,Warning
	    ,Error
	} 
}
