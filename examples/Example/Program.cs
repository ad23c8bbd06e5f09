/*
 * Prints three results to the console: a natural sort of item names, the next number from a
 * generator started at a given code, and the cross product of two unit axes.
 */
using System;
using Dravidor.Business;
using Dravidor.Business.Geometry;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            string[] sorted = SortValueItem.Sort(new[] { "Item10", "Item2", "Item1" });
            Console.WriteLine("Natural sort: " + sorted.ToString(", "));

            NumberGenerator generator = new NumberGenerator("INV007");
            Console.WriteLine("After INV007: " + generator.GetNextNumber());

            Vector3D cross = new Vector3D(1, 0, 0).CrossProduct(new Vector3D(0, 1, 0));
            Console.WriteLine("X cross Y: " + cross);
        }
    }
}
