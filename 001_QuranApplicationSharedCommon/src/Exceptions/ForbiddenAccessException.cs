/*
 * An exception type constructed with no message, adding no members to Exception.
 */
namespace Quran.Application.Shared.Common.Exceptions;

using System;

public class ForbiddenAccessException : Exception
{
    public ForbiddenAccessException() { }
}
