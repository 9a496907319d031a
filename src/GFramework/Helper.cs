/*
 * Declares shared enums for job status, notification kinds, and two bit-flag option sets for
 * string matching and reparenting.
 */
using System;
using UnityEngine;

namespace GFramework
{
	public enum JobStatus
	{
		NewJob = 0,
		Wait,
	}

	[Flags]
	public enum StringMatchOptions
	{
		/// <summary>
		/// Full is zero, meaning no flags set; the other values combine with bitwise OR.
		/// </summary>
		Full = 0,
		StartWith = 1,
		EndWith = 2,
		IgnoreCase = 4,
	}

	[Flags]
	public enum SetParentOptions
	{
		None = 0,
		PreserveLocalTransform = 1,
		SetParentLayer = 2,
	}

	public enum NotifyType
	{
		Energy,
		Xu,
		Gold,
		Exp,
		Fashion,
		Collectible,
		Statima,
		BlackHeart,
		RedHeart,
		CoupleHeart,
		Rich,
		ClotherDraw,
		ReGacha,
		EnergyGacha,
	}
}
