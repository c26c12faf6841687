/*
 * Holds two public static strings, each valued as its own field name.
 */
using UnityEngine;

internal class HttpEnum
{
   public static string insert = "insert";
   public static string addOnLineTime = "addOnLineTime";
}
