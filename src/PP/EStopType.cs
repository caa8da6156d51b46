/*
 * Three stop modes with implicit values Immediately=0, Smoothly=1, Custom=2.
 */
namespace PP
{
	public enum EStopType { Immediately, Smoothly, Custom }
} 
