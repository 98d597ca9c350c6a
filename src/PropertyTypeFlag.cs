using System;

   [Flags]
   public enum PropertyTypeFlag : byte
   {
       /// <summary>No properties defined. This is rarely used, too.</summary>
       None = 0,
       Game = 1 << 0,
       Actor = 1 << 1,
       /// <summary>
       /// A combined value of three; test single flags with HasFlag or a bitwise AND.
       /// </summary>
       GameAndActor = Game | Actor,
   }
