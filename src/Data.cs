/*
 * Empty serializable base type that AbstractSavableDataModel requires of its data classes.
 */
using System;

[Serializable]
public class Data
{
}
