// LogoMaker 的目录选择控件读写 Properties.Settings，在本程序中指向本程序的设置
global using Properties = PosterProduction.Properties;
