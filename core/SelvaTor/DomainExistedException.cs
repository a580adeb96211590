/*
 * Exception carrying only a message, passed unchanged to the base Exception.
 */
using System;

namespace SelvaTor
{
    public class DomainExistedException: Exception
    {
        public DomainExistedException(string msg): base(msg)
        {

        }
    }
}
