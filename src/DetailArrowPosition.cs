/*
 * Names five places, numbered 0 to 4 starting from egg.
 */
using UnityEngine;

public enum DetailArrowPosition{
	egg,
	cupboard,
	pay,
	table,
	platform
}
