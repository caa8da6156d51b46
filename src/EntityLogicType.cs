/*
 * Numbers the entity display kinds 0 to 14 explicitly, in groups for shop, box, table and egg.
 */
using UnityEngine;

public enum EntityLogicType{
	showshopcard = 0,
	showshopcardbag = 1,
	showshoptxt = 2,
	showboxcard=3,
	showboxcardbag=4,
	showboxtxt=5,
	showtablecard =6,
	showtablecardbag=7,
	showtabletxt=8,
	showtablecardopen=9,
	showegg=10,
	showeggpet=11,
	showeggcard=12,
	showeggcardbag=13,
	showeggitem=14
	
	
}
