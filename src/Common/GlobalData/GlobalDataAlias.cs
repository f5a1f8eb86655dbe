// Files outside Game.Common name this namespace as GlobalData (GlobalData.MasterData, GlobalData.RarityType...).
global using GlobalData = Game.Common.GlobalData;
