/*
 * Fixed string names that identify each submodule. As C# const strings, their values are copied
 * into every assembly that uses them at compile time, so a changed name only takes effect in
 * callers once they are rebuilt.
 */
namespace EvdeVex.Common.DefineKeys
{
    // 子模块的名称
    public static class ModuleNameKeys
    {
        public const string ModuleScreen = "ScreenManager";
        public const string ModuleHistory = "HistoryManager";
        public const string ModuleRealtime = "RealtimeManager";
        public const string ModuleAlarm = "AlarmManager";
        public const string ModuleExtend = "ExtendManager";
        public const string ModuleLicense = "LicenseManager";
        public const string ModuleCentral = "CentralManager";
        public const string ModuleCentralConfig = "CentralConfigurationManager";
        public const string ModuleSystem = "SystemManager";
    }
}
