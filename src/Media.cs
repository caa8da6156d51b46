/// <summary>
/// Numbers media cues with sparse explicit values, with nothing at 0.
/// </summary>
public enum Media
{   
	nothing=0,
	shopsupply=11,
	shopgold=12,
	shoptobox=13,
	cardbagtotable=23,
	cardtocollection=24,
	eggtopet=35,
	egglight=36,
	opencardbag=46,
    opencardbagtocard =47,
    click=48
}
