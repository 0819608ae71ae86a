/*
 * Extension helpers that wrap System.Enum lookups, so names, definition checks and parsing can be
 * called on the value or string itself.
 */
using UnityEngine;
using System;

public static class EnumExtensions {

    public static string GetName(this Enum enumValue) {
        return Enum.GetName(enumValue.GetType(), enumValue);
    }

    public static EnumType ParseTo<EnumType>(this string enumValue) {
		// Enum.Parse throws if the string matches no member name or number.
		return (EnumType)Enum.Parse(typeof(EnumType), enumValue);
	}

    public static bool IsDefinedEnum(this Enum enumValue) {
        return Enum.IsDefined(enumValue.GetType(), enumValue);
    }

    public static EnumType ParseTo<EnumType>(this string enumValue, bool ignoreCase) {
        return (EnumType)Enum.Parse(typeof(EnumType), enumValue, ignoreCase);
	}

}
