/*
 * Lists outfits numbered from zero, with Normal first, then the Rob outfits, then the Robin
 * outfits; inserting a member renumbers every later value.
 */
using UnityEngine;

public enum Outfits
{	
    Normal = 0,
    Rob_Black,
	Rob_Blue,
	Rob_Brown,
	Rob_Cyan,
	Rob_Good,
	Rob_Gravel,
	Rob_Green,
	Rob_Grey,
	Rob_Ice,
	Rob_Pirate,
	Rob_Ranger,
	Rob_Rocky,
	Rob_Sand,
	Rob_Scoundrel,
	Rob_White,
	Rob_Wizard,
	Rob_Yellow,
	Rob_Zombie,
	Robin_Annie,
	Robin_Black,
	Robin_Blue,
	Robin_Brown,
	Robin_Cowgirl,
	Robin_Cyan,
	Robin_Gravel,
	Robin_Green,
	Robin_Grey,
	Robin_Ice,
	Robin_Pirate,
	Robin_Princess,
	Robin_Raider,
	Robin_Red,
	Robin_Sand,
	Robin_Space,
	Robin_White,
	Robin_Witch,
	Robin_Yellow
};
