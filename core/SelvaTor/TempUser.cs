/*
 * Internal holder for one user's data as a string list.
 */
using System;
using System.Collections.Generic;
namespace SelvaTor
{
    class TempUser
    {
        public List<String> UserData { get; set; }
    }
}
