/*
 * Abstract singleton base that declares no members of its own.
 */
using UnityEngine;

namespace PELMEVEL.Common
{
    public abstract class BaseDatabaseBehaviour : Singleton<BaseDatabaseBehaviour>
    {
    }
}
