/*
 * Exception carrying only a message, passed unchanged to the base Exception.
 */
using System;

namespace SelvaTor
{
    public class DomainNotExistException: Exception
    {
        public DomainNotExistException(string msg): base(msg)
        {
            
        }
    }
}
