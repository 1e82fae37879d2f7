/*
 * Declares an empty internal class with no members.
 */
using System.Windows;

namespace FileManageSystem
{
    class clsGlobal
    {


    }
}
