using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

#if UNITY_IOS
using UnityEngine.Apple.ReplayKit;
using UnityEngine.iOS;
#endif
using EasyMobile;

namespace Ralvelia
{
	public partial class RGame {
		public void InitCharInfo0(FontInfo font_info) {
			font_info.char_res_w = 800;
			font_info.char_res_h = 800;
			
			font_info.char_height = 118;
			font_info.char_base = 118;
		
			for(int i = 0; i < 256; i++) {
				font_info.char_infos[i].x = 0;
				font_info.char_infos[i].y = 0;
				font_info.char_infos[i].width = 0;
				font_info.char_infos[i].height = 0;
				font_info.char_infos[i].xoffset = 0;
				font_info.char_infos[i].yoffset = 0;
				font_info.char_infos[i].xadvance = 0;
			}
			font_info.char_infos[32].x = 793;
			font_info.char_infos[32].y = 71;
			font_info.char_infos[32].width = 2;
			font_info.char_infos[32].height = 3;
			font_info.char_infos[32].xoffset = -1;
			font_info.char_infos[32].yoffset = 116;
			font_info.char_infos[32].xadvance = 30;
			
			font_info.char_infos[33].x = 750;
			font_info.char_infos[33].y = 338;
			font_info.char_infos[33].width = 42;
			font_info.char_infos[33].height = 78;
			font_info.char_infos[33].xoffset = 35;
			font_info.char_infos[33].yoffset = 14;
			font_info.char_infos[33].xadvance = 21;
			
			font_info.char_infos[34].x = 750;
			font_info.char_infos[34].y = 649;
			font_info.char_infos[34].width = 47;
			font_info.char_infos[34].height = 29;
			font_info.char_infos[34].xoffset = 47;
			font_info.char_infos[34].yoffset = 14;
			font_info.char_infos[34].xadvance = 39;
			
			font_info.char_infos[36].x = 458;
			font_info.char_infos[36].y = 0;
			font_info.char_infos[36].width = 108;
			font_info.char_infos[36].height = 96;
			font_info.char_infos[36].xoffset = 37;
			font_info.char_infos[36].yoffset = 5;
			font_info.char_infos[36].xadvance = 93;
			
			font_info.char_infos[37].x = 480;
			font_info.char_infos[37].y = 98;
			font_info.char_infos[37].width = 123;
			font_info.char_infos[37].height = 78;
			font_info.char_infos[37].xoffset = 35;
			font_info.char_infos[37].yoffset = 14;
			font_info.char_infos[37].xadvance = 103;
			
			font_info.char_infos[39].x = 581;
			font_info.char_infos[39].y = 724;
			font_info.char_infos[39].width = 29;
			font_info.char_infos[39].height = 29;
			font_info.char_infos[39].xoffset = 47;
			font_info.char_infos[39].yoffset = 14;
			font_info.char_infos[39].xadvance = 21;
			
			font_info.char_infos[40].x = 126;
			font_info.char_infos[40].y = 0;
			font_info.char_infos[40].width = 57;
			font_info.char_infos[40].height = 109;
			font_info.char_infos[40].xoffset = 33;
			font_info.char_infos[40].yoffset = -1;
			font_info.char_infos[40].xadvance = 30;
			
			font_info.char_infos[41].x = 185;
			font_info.char_infos[41].y = 0;
			font_info.char_infos[41].width = 56;
			font_info.char_infos[41].height = 109;
			font_info.char_infos[41].xoffset = 29;
			font_info.char_infos[41].yoffset = -1;
			font_info.char_infos[41].xadvance = 30;
			
			font_info.char_infos[43].x = 423;
			font_info.char_infos[43].y = 724;
			font_info.char_infos[43].width = 73;
			font_info.char_infos[43].height = 60;
			font_info.char_infos[43].xoffset = 45;
			font_info.char_infos[43].yoffset = 23;
			font_info.char_infos[43].xadvance = 75;
			
			font_info.char_infos[44].x = 761;
			font_info.char_infos[44].y = 587;
			font_info.char_infos[44].width = 29;
			font_info.char_infos[44].height = 31;
			font_info.char_infos[44].xoffset = 25;
			font_info.char_infos[44].yoffset = 77;
			font_info.char_infos[44].xadvance = 21;
			
			font_info.char_infos[45].x = 355;
			font_info.char_infos[45].y = 662;
			font_info.char_infos[45].width = 56;
			font_info.char_infos[45].height = 15;
			font_info.char_infos[45].xoffset = 45;
			font_info.char_infos[45].yoffset = 46;
			font_info.char_infos[45].xadvance = 57;
			
			font_info.char_infos[46].x = 760;
			font_info.char_infos[46].y = 71;
			font_info.char_infos[46].width = 19;
			font_info.char_infos[46].height = 15;
			font_info.char_infos[46].xoffset = 35;
			font_info.char_infos[46].yoffset = 77;
			font_info.char_infos[46].xadvance = 21;
			
			font_info.char_infos[47].x = 517;
			font_info.char_infos[47].y = 431;
			font_info.char_infos[47].width = 96;
			font_info.char_infos[47].height = 78;
			font_info.char_infos[47].xoffset = 35;
			font_info.char_infos[47].yoffset = 14;
			font_info.char_infos[47].xadvance = 76;
			
			font_info.char_infos[48].x = 644;
			font_info.char_infos[48].y = 347;
			font_info.char_infos[48].width = 104;
			font_info.char_infos[48].height = 78;
			font_info.char_infos[48].xoffset = 39;
			font_info.char_infos[48].yoffset = 14;
			font_info.char_infos[48].xadvance = 93;
			
			font_info.char_infos[49].x = 729;
			font_info.char_infos[49].y = 89;
			font_info.char_infos[49].width = 62;
			font_info.char_infos[49].height = 78;
			font_info.char_infos[49].xoffset = 67;
			font_info.char_infos[49].yoffset = 14;
			font_info.char_infos[49].xadvance = 93;
			
			font_info.char_infos[50].x = 662;
			font_info.char_infos[50].y = 258;
			font_info.char_infos[50].width = 108;
			font_info.char_infos[50].height = 78;
			font_info.char_infos[50].xoffset = 35;
			font_info.char_infos[50].yoffset = 14;
			font_info.char_infos[50].xadvance = 93;
			
			font_info.char_infos[51].x = 538;
			font_info.char_infos[51].y = 347;
			font_info.char_infos[51].width = 104;
			font_info.char_infos[51].height = 78;
			font_info.char_infos[51].xoffset = 39;
			font_info.char_infos[51].yoffset = 14;
			font_info.char_infos[51].xadvance = 93;
			
			font_info.char_infos[52].x = 110;
			font_info.char_infos[52].y = 360;
			font_info.char_infos[52].width = 106;
			font_info.char_infos[52].height = 78;
			font_info.char_infos[52].xoffset = 41;
			font_info.char_infos[52].yoffset = 14;
			font_info.char_infos[52].xadvance = 102;
			
			font_info.char_infos[53].x = 691;
			font_info.char_infos[53].y = 169;
			font_info.char_infos[53].width = 106;
			font_info.char_infos[53].height = 78;
			font_info.char_infos[53].xoffset = 39;
			font_info.char_infos[53].yoffset = 14;
			font_info.char_infos[53].xadvance = 93;
			
			font_info.char_infos[54].x = 0;
			font_info.char_infos[54].y = 440;
			font_info.char_infos[54].width = 104;
			font_info.char_infos[54].height = 78;
			font_info.char_infos[54].xoffset = 39;
			font_info.char_infos[54].yoffset = 14;
			font_info.char_infos[54].xadvance = 93;
			
			font_info.char_infos[55].x = 553;
			font_info.char_infos[55].y = 511;
			font_info.char_infos[55].width = 87;
			font_info.char_infos[55].height = 78;
			font_info.char_infos[55].xoffset = 56;
			font_info.char_infos[55].yoffset = 14;
			font_info.char_infos[55].xadvance = 93;
			
			font_info.char_infos[56].x = 106;
			font_info.char_infos[56].y = 440;
			font_info.char_infos[56].width = 103;
			font_info.char_infos[56].height = 78;
			font_info.char_infos[56].xoffset = 39;
			font_info.char_infos[56].yoffset = 14;
			font_info.char_infos[56].xadvance = 93;
			
			font_info.char_infos[57].x = 432;
			font_info.char_infos[57].y = 351;
			font_info.char_infos[57].width = 104;
			font_info.char_infos[57].height = 78;
			font_info.char_infos[57].xoffset = 39;
			font_info.char_infos[57].yoffset = 14;
			font_info.char_infos[57].xadvance = 93;
			
			font_info.char_infos[58].x = 760;
			font_info.char_infos[58].y = 0;
			font_info.char_infos[58].width = 38;
			font_info.char_infos[58].height = 69;
			font_info.char_infos[58].xoffset = 35;
			font_info.char_infos[58].yoffset = 23;
			font_info.char_infos[58].xadvance = 21;
			
			font_info.char_infos[59].x = 172;
			font_info.char_infos[59].y = 111;
			font_info.char_infos[59].width = 47;
			font_info.char_infos[59].height = 85;
			font_info.char_infos[59].xoffset = 25;
			font_info.char_infos[59].yoffset = 23;
			font_info.char_infos[59].xadvance = 21;
			
			font_info.char_infos[60].x = 0;
			font_info.char_infos[60].y = 600;
			font_info.char_infos[60].width = 74;
			font_info.char_infos[60].height = 78;
			font_info.char_infos[60].xoffset = 46;
			font_info.char_infos[60].yoffset = 14;
			font_info.char_infos[60].xadvance = 66;
			
			font_info.char_infos[61].x = 498;
			font_info.char_infos[61].y = 724;
			font_info.char_infos[61].width = 81;
			font_info.char_infos[61].height = 37;
			font_info.char_infos[61].xoffset = 41;
			font_info.char_infos[61].yoffset = 35;
			font_info.char_infos[61].xadvance = 75;
			
			font_info.char_infos[62].x = 76;
			font_info.char_infos[62].y = 600;
			font_info.char_infos[62].width = 74;
			font_info.char_infos[62].height = 78;
			font_info.char_infos[62].xoffset = 35;
			font_info.char_infos[62].yoffset = 14;
			font_info.char_infos[62].xadvance = 66;
			
			font_info.char_infos[63].x = 281;
			font_info.char_infos[63].y = 520;
			font_info.char_infos[63].width = 90;
			font_info.char_infos[63].height = 78;
			font_info.char_infos[63].xoffset = 53;
			font_info.char_infos[63].yoffset = 14;
			font_info.char_infos[63].xadvance = 93;
			
			font_info.char_infos[64].x = 243;
			font_info.char_infos[64].y = 0;
			font_info.char_infos[64].width = 138;
			font_info.char_infos[64].height = 105;
			font_info.char_infos[64].xoffset = 35;
			font_info.char_infos[64].yoffset = 1;
			font_info.char_infos[64].xadvance = 120;
			
			font_info.char_infos[65].x = 416;
			font_info.char_infos[65].y = 440;
			font_info.char_infos[65].width = 99;
			font_info.char_infos[65].height = 78;
			font_info.char_infos[65].xoffset = 35;
			font_info.char_infos[65].yoffset = 14;
			font_info.char_infos[65].xadvance = 93;
			
			font_info.char_infos[66].x = 552;
			font_info.char_infos[66].y = 267;
			font_info.char_infos[66].width = 108;
			font_info.char_infos[66].height = 78;
			font_info.char_infos[66].xoffset = 35;
			font_info.char_infos[66].yoffset = 14;
			font_info.char_infos[66].xadvance = 93;
			
			font_info.char_infos[67].x = 469;
			font_info.char_infos[67].y = 187;
			font_info.char_infos[67].width = 109;
			font_info.char_infos[67].height = 78;
			font_info.char_infos[67].xoffset = 39;
			font_info.char_infos[67].yoffset = 14;
			font_info.char_infos[67].xadvance = 93;
			
			font_info.char_infos[68].x = 332;
			font_info.char_infos[68].y = 271;
			font_info.char_infos[68].width = 108;
			font_info.char_infos[68].height = 78;
			font_info.char_infos[68].xoffset = 35;
			font_info.char_infos[68].yoffset = 14;
			font_info.char_infos[68].xadvance = 93;
			
			font_info.char_infos[69].x = 0;
			font_info.char_infos[69].y = 280;
			font_info.char_infos[69].width = 109;
			font_info.char_infos[69].height = 78;
			font_info.char_infos[69].xoffset = 39;
			font_info.char_infos[69].yoffset = 14;
			font_info.char_infos[69].xadvance = 93;
			
			font_info.char_infos[70].x = 124;
			font_info.char_infos[70].y = 200;
			font_info.char_infos[70].width = 113;
			font_info.char_infos[70].height = 78;
			font_info.char_infos[70].xoffset = 35;
			font_info.char_infos[70].yoffset = 14;
			font_info.char_infos[70].xadvance = 93;
			
			font_info.char_infos[71].x = 111;
			font_info.char_infos[71].y = 280;
			font_info.char_infos[71].width = 109;
			font_info.char_infos[71].height = 78;
			font_info.char_infos[71].xoffset = 39;
			font_info.char_infos[71].yoffset = 14;
			font_info.char_infos[71].xadvance = 93;
			
			font_info.char_infos[72].x = 239;
			font_info.char_infos[72].y = 191;
			font_info.char_infos[72].width = 113;
			font_info.char_infos[72].height = 78;
			font_info.char_infos[72].xoffset = 35;
			font_info.char_infos[72].yoffset = 14;
			font_info.char_infos[72].xadvance = 93;
			
			font_info.char_infos[73].x = 312;
			font_info.char_infos[73].y = 600;
			font_info.char_infos[73].width = 41;
			font_info.char_infos[73].height = 78;
			font_info.char_infos[73].xoffset = 35;
			font_info.char_infos[73].yoffset = 14;
			font_info.char_infos[73].xadvance = 21;
			
			font_info.char_infos[74].x = 615;
			font_info.char_infos[74].y = 427;
			font_info.char_infos[74].width = 95;
			font_info.char_infos[74].height = 78;
			font_info.char_infos[74].xoffset = 35;
			font_info.char_infos[74].yoffset = 14;
			font_info.char_infos[74].xadvance = 75;
			
			font_info.char_infos[75].x = 354;
			font_info.char_infos[75].y = 187;
			font_info.char_infos[75].width = 113;
			font_info.char_infos[75].height = 78;
			font_info.char_infos[75].xoffset = 35;
			font_info.char_infos[75].yoffset = 14;
			font_info.char_infos[75].xadvance = 93;
			
			font_info.char_infos[76].x = 464;
			font_info.char_infos[76].y = 520;
			font_info.char_infos[76].width = 87;
			font_info.char_infos[76].height = 78;
			font_info.char_infos[76].xoffset = 39;
			font_info.char_infos[76].yoffset = 14;
			font_info.char_infos[76].xadvance = 93;
			
			font_info.char_infos[77].x = 351;
			font_info.char_infos[77].y = 107;
			font_info.char_infos[77].width = 127;
			font_info.char_infos[77].height = 78;
			font_info.char_infos[77].xoffset = 35;
			font_info.char_infos[77].yoffset = 14;
			font_info.char_infos[77].xadvance = 111;
			
			font_info.char_infos[78].x = 0;
			font_info.char_infos[78].y = 200;
			font_info.char_infos[78].width = 122;
			font_info.char_infos[78].height = 78;
			font_info.char_infos[78].xoffset = 35;
			font_info.char_infos[78].yoffset = 14;
			font_info.char_infos[78].xadvance = 102;
			
			font_info.char_infos[79].x = 211;
			font_info.char_infos[79].y = 440;
			font_info.char_infos[79].width = 102;
			font_info.char_infos[79].height = 78;
			font_info.char_infos[79].xoffset = 40;
			font_info.char_infos[79].yoffset = 14;
			font_info.char_infos[79].xadvance = 93;
			
			font_info.char_infos[80].x = 442;
			font_info.char_infos[80].y = 267;
			font_info.char_infos[80].width = 108;
			font_info.char_infos[80].height = 78;
			font_info.char_infos[80].xoffset = 35;
			font_info.char_infos[80].yoffset = 14;
			font_info.char_infos[80].xadvance = 93;
			
			font_info.char_infos[81].x = 326;
			font_info.char_infos[81].y = 360;
			font_info.char_infos[81].width = 104;
			font_info.char_infos[81].height = 78;
			font_info.char_infos[81].xoffset = 39;
			font_info.char_infos[81].yoffset = 14;
			font_info.char_infos[81].xadvance = 95;
			
			font_info.char_infos[82].x = 0;
			font_info.char_infos[82].y = 360;
			font_info.char_infos[82].width = 108;
			font_info.char_infos[82].height = 78;
			font_info.char_infos[82].xoffset = 35;
			font_info.char_infos[82].yoffset = 14;
			font_info.char_infos[82].xadvance = 93;
			
			font_info.char_infos[83].x = 222;
			font_info.char_infos[83].y = 280;
			font_info.char_infos[83].width = 108;
			font_info.char_infos[83].height = 78;
			font_info.char_infos[83].xoffset = 37;
			font_info.char_infos[83].yoffset = 14;
			font_info.char_infos[83].xadvance = 93;
			
			font_info.char_infos[84].x = 0;
			font_info.char_infos[84].y = 520;
			font_info.char_infos[84].width = 92;
			font_info.char_infos[84].height = 78;
			font_info.char_infos[84].xoffset = 56;
			font_info.char_infos[84].yoffset = 14;
			font_info.char_infos[84].xadvance = 93;
			
			font_info.char_infos[85].x = 580;
			font_info.char_infos[85].y = 178;
			font_info.char_infos[85].width = 109;
			font_info.char_infos[85].height = 78;
			font_info.char_infos[85].xoffset = 39;
			font_info.char_infos[85].yoffset = 14;
			font_info.char_infos[85].xadvance = 93;
			
			font_info.char_infos[86].x = 315;
			font_info.char_infos[86].y = 440;
			font_info.char_infos[86].width = 99;
			font_info.char_infos[86].height = 78;
			font_info.char_infos[86].xoffset = 48;
			font_info.char_infos[86].yoffset = 14;
			font_info.char_infos[86].xadvance = 93;
			
			font_info.char_infos[87].x = 221;
			font_info.char_infos[87].y = 111;
			font_info.char_infos[87].width = 128;
			font_info.char_infos[87].height = 78;
			font_info.char_infos[87].xoffset = 38;
			font_info.char_infos[87].yoffset = 14;
			font_info.char_infos[87].xadvance = 111;
			
			font_info.char_infos[88].x = 605;
			font_info.char_infos[88].y = 89;
			font_info.char_infos[88].width = 122;
			font_info.char_infos[88].height = 78;
			font_info.char_infos[88].xoffset = 35;
			font_info.char_infos[88].yoffset = 14;
			font_info.char_infos[88].xadvance = 102;
			
			font_info.char_infos[89].x = 94;
			font_info.char_infos[89].y = 520;
			font_info.char_infos[89].width = 92;
			font_info.char_infos[89].height = 78;
			font_info.char_infos[89].xoffset = 56;
			font_info.char_infos[89].yoffset = 14;
			font_info.char_infos[89].xadvance = 93;
			
			font_info.char_infos[90].x = 218;
			font_info.char_infos[90].y = 360;
			font_info.char_infos[90].width = 106;
			font_info.char_infos[90].height = 78;
			font_info.char_infos[90].xoffset = 38;
			font_info.char_infos[90].yoffset = 14;
			font_info.char_infos[90].xadvance = 93;
			
			font_info.char_infos[91].x = 63;
			font_info.char_infos[91].y = 0;
			font_info.char_infos[91].width = 61;
			font_info.char_infos[91].height = 109;
			font_info.char_infos[91].xoffset = 29;
			font_info.char_infos[91].yoffset = -1;
			font_info.char_infos[91].xadvance = 30;
			
			font_info.char_infos[93].x = 0;
			font_info.char_infos[93].y = 0;
			font_info.char_infos[93].width = 61;
			font_info.char_infos[93].height = 109;
			font_info.char_infos[93].xoffset = 29;
			font_info.char_infos[93].yoffset = -1;
			font_info.char_infos[93].xadvance = 30;
			
			font_info.char_infos[95].x = 612;
			font_info.char_infos[95].y = 715;
			font_info.char_infos[95].width = 82;
			font_info.char_infos[95].height = 15;
			font_info.char_infos[95].xoffset = 35;
			font_info.char_infos[95].yoffset = 77;
			font_info.char_infos[95].xadvance = 84;
			
			font_info.char_infos[97].x = 259;
			font_info.char_infos[97].y = 680;
			font_info.char_infos[97].width = 80;
			font_info.char_infos[97].height = 60;
			font_info.char_infos[97].xoffset = 39;
			font_info.char_infos[97].yoffset = 32;
			font_info.char_infos[97].xadvance = 75;
			
			font_info.char_infos[98].x = 712;
			font_info.char_infos[98].y = 427;
			font_info.char_infos[98].width = 84;
			font_info.char_infos[98].height = 78;
			font_info.char_infos[98].xoffset = 35;
			font_info.char_infos[98].yoffset = 14;
			font_info.char_infos[98].xadvance = 75;
			
			font_info.char_infos[99].x = 674;
			font_info.char_infos[99].y = 587;
			font_info.char_infos[99].width = 85;
			font_info.char_infos[99].height = 60;
			font_info.char_infos[99].xoffset = 39;
			font_info.char_infos[99].yoffset = 32;
			font_info.char_infos[99].xadvance = 75;
			
			font_info.char_infos[100].x = 188;
			font_info.char_infos[100].y = 520;
			font_info.char_infos[100].width = 91;
			font_info.char_infos[100].height = 78;
			font_info.char_infos[100].xoffset = 39;
			font_info.char_infos[100].yoffset = 14;
			font_info.char_infos[100].xadvance = 75;
			
			font_info.char_infos[101].x = 341;
			font_info.char_infos[101].y = 680;
			font_info.char_infos[101].width = 80;
			font_info.char_infos[101].height = 60;
			font_info.char_infos[101].xoffset = 39;
			font_info.char_infos[101].yoffset = 32;
			font_info.char_infos[101].xadvance = 75;
			
			font_info.char_infos[102].x = 152;
			font_info.char_infos[102].y = 600;
			font_info.char_infos[102].width = 72;
			font_info.char_infos[102].height = 78;
			font_info.char_infos[102].xoffset = 35;
			font_info.char_infos[102].yoffset = 14;
			font_info.char_infos[102].xadvance = 53;
			
			font_info.char_infos[103].x = 664;
			font_info.char_infos[103].y = 0;
			font_info.char_infos[103].width = 94;
			font_info.char_infos[103].height = 87;
			font_info.char_infos[103].xoffset = 30;
			font_info.char_infos[103].yoffset = 32;
			font_info.char_infos[103].xadvance = 75;
			
			font_info.char_infos[104].x = 642;
			font_info.char_infos[104].y = 507;
			font_info.char_infos[104].width = 84;
			font_info.char_infos[104].height = 78;
			font_info.char_infos[104].xoffset = 35;
			font_info.char_infos[104].yoffset = 14;
			font_info.char_infos[104].xadvance = 75;
			
			font_info.char_infos[105].x = 226;
			font_info.char_infos[105].y = 600;
			font_info.char_infos[105].width = 41;
			font_info.char_infos[105].height = 78;
			font_info.char_infos[105].xoffset = 35;
			font_info.char_infos[105].yoffset = 14;
			font_info.char_infos[105].xadvance = 21;
			
			font_info.char_infos[106].x = 383;
			font_info.char_infos[106].y = 0;
			font_info.char_infos[106].width = 73;
			font_info.char_infos[106].height = 105;
			font_info.char_infos[106].xoffset = 3;
			font_info.char_infos[106].yoffset = 14;
			font_info.char_infos[106].xadvance = 21;
			
			font_info.char_infos[107].x = 373;
			font_info.char_infos[107].y = 520;
			font_info.char_infos[107].width = 89;
			font_info.char_infos[107].height = 78;
			font_info.char_infos[107].xoffset = 35;
			font_info.char_infos[107].yoffset = 14;
			font_info.char_infos[107].xadvance = 75;
			
			font_info.char_infos[108].x = 269;
			font_info.char_infos[108].y = 600;
			font_info.char_infos[108].width = 41;
			font_info.char_infos[108].height = 78;
			font_info.char_infos[108].xoffset = 35;
			font_info.char_infos[108].yoffset = 14;
			font_info.char_infos[108].xadvance = 21;
			
			font_info.char_infos[109].x = 355;
			font_info.char_infos[109].y = 600;
			font_info.char_infos[109].width = 120;
			font_info.char_infos[109].height = 60;
			font_info.char_infos[109].xoffset = 35;
			font_info.char_infos[109].yoffset = 32;
			font_info.char_infos[109].xadvance = 111;
			
			font_info.char_infos[110].x = 87;
			font_info.char_infos[110].y = 680;
			font_info.char_infos[110].width = 84;
			font_info.char_infos[110].height = 60;
			font_info.char_infos[110].xoffset = 35;
			font_info.char_infos[110].yoffset = 32;
			font_info.char_infos[110].xadvance = 75;
			
			font_info.char_infos[111].x = 423;
			font_info.char_infos[111].y = 662;
			font_info.char_infos[111].width = 80;
			font_info.char_infos[111].height = 60;
			font_info.char_infos[111].xoffset = 39;
			font_info.char_infos[111].yoffset = 32;
			font_info.char_infos[111].xadvance = 75;
			
			font_info.char_infos[112].x = 568;
			font_info.char_infos[112].y = 0;
			font_info.char_infos[112].width = 94;
			font_info.char_infos[112].height = 87;
			font_info.char_infos[112].xoffset = 25;
			font_info.char_infos[112].yoffset = 32;
			font_info.char_infos[112].xadvance = 75;
			
			font_info.char_infos[113].x = 0;
			font_info.char_infos[113].y = 111;
			font_info.char_infos[113].width = 85;
			font_info.char_infos[113].height = 87;
			font_info.char_infos[113].xoffset = 39;
			font_info.char_infos[113].yoffset = 32;
			font_info.char_infos[113].xadvance = 75;
			
			font_info.char_infos[114].x = 505;
			font_info.char_infos[114].y = 662;
			font_info.char_infos[114].width = 80;
			font_info.char_infos[114].height = 60;
			font_info.char_infos[114].xoffset = 35;
			font_info.char_infos[114].yoffset = 32;
			font_info.char_infos[114].xadvance = 66;
			
			font_info.char_infos[115].x = 587;
			font_info.char_infos[115].y = 653;
			font_info.char_infos[115].width = 80;
			font_info.char_infos[115].height = 60;
			font_info.char_infos[115].xoffset = 39;
			font_info.char_infos[115].yoffset = 32;
			font_info.char_infos[115].xadvance = 75;
			
			font_info.char_infos[116].x = 728;
			font_info.char_infos[116].y = 507;
			font_info.char_infos[116].width = 62;
			font_info.char_infos[116].height = 78;
			font_info.char_infos[116].xoffset = 39;
			font_info.char_infos[116].yoffset = 14;
			font_info.char_infos[116].xadvance = 53;
			
			font_info.char_infos[117].x = 0;
			font_info.char_infos[117].y = 680;
			font_info.char_infos[117].width = 85;
			font_info.char_infos[117].height = 60;
			font_info.char_infos[117].xoffset = 39;
			font_info.char_infos[117].yoffset = 32;
			font_info.char_infos[117].xadvance = 75;
			
			font_info.char_infos[118].x = 669;
			font_info.char_infos[118].y = 653;
			font_info.char_infos[118].width = 79;
			font_info.char_infos[118].height = 60;
			font_info.char_infos[118].xoffset = 45;
			font_info.char_infos[118].yoffset = 32;
			font_info.char_infos[118].xadvance = 75;
			
			font_info.char_infos[119].x = 577;
			font_info.char_infos[119].y = 591;
			font_info.char_infos[119].width = 95;
			font_info.char_infos[119].height = 60;
			font_info.char_infos[119].xoffset = 37;
			font_info.char_infos[119].yoffset = 32;
			font_info.char_infos[119].xadvance = 84;
			
			font_info.char_infos[120].x = 477;
			font_info.char_infos[120].y = 600;
			font_info.char_infos[120].width = 98;
			font_info.char_infos[120].height = 60;
			font_info.char_infos[120].xoffset = 35;
			font_info.char_infos[120].yoffset = 32;
			font_info.char_infos[120].xadvance = 84;
			
			font_info.char_infos[121].x = 87;
			font_info.char_infos[121].y = 111;
			font_info.char_infos[121].width = 83;
			font_info.char_infos[121].height = 87;
			font_info.char_infos[121].xoffset = 41;
			font_info.char_infos[121].yoffset = 32;
			font_info.char_infos[121].xadvance = 75;
			
			font_info.char_infos[122].x = 173;
			font_info.char_infos[122].y = 680;
			font_info.char_infos[122].width = 84;
			font_info.char_infos[122].height = 60;
			font_info.char_infos[122].xoffset = 37;
			font_info.char_infos[122].yoffset = 32;
			font_info.char_infos[122].xadvance = 75;
  		}
		
		public void ScreenshotForSharing(float x, float y, float w, float h) {
			game_manager.StartCoroutine(CRTakeScreenshot(x, y, w, h));
		}
		
		IEnumerator CRTakeScreenshot(float x, float y, float w, float h) {
			yield return new WaitForEndOfFrame();
			float sw = Screen.width;
			float sh = Screen.height;
			x /= UnityCamera.WIDTH * 2.0f;
			w /= UnityCamera.WIDTH * 2.0f;
			y /= UnityCamera.HEIGHT * -2.0f;
			h /= UnityCamera.HEIGHT * 2.0f;
			x += 0.5f;
			y += 0.5f;
			x -= w;
			y -= h;
			ss_tex = Sharing.CaptureScreenshot(Mathf.Clamp(x * sw, 0.0f, sw), Mathf.Clamp(y * sh, 0.0f, sh), Mathf.Clamp(w * 2.0f * sw, 0.0f, sw), Mathf.Clamp(h * 2.0f * sh, 0.0f, sh));
		}

		public void ShareScreenshotAndMessage(string default_msg = "", string default_subject = "") {
			Sharing.ShareTexture2D(ss_tex, "pivotol_ss", default_msg, default_subject);
		}	
		
		public void AnalyticsEvent0(string id) {
			Analytics.CustomEvent(id);
		}
		
		public void AnalyticsEvent1(string id, string data1_id, object data1) {
			Analytics.CustomEvent(id, new Dictionary<string, object>{{data1_id, data1}});
		}
		
		public void AnalyticsEvent2(string id, string data1_id, object data1, string data2_id, object data2) {
			Analytics.CustomEvent(id, new Dictionary<string, object>{{data1_id, data1}, {data2_id, data2}});
		}
		
		public void AdInit() {
		}
		
		public bool AreAdsReady() {
			return Advertisement.IsReady() && !Advertisement.isShowing;
		}
	}
}
