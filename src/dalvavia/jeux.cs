/*
 * Runs a forced-scroll obstacle level for one or more players. The constructor stores named level
 * strings. launch(map, players) parses one of them through loadMap into three column-keyed tables
 * (bloc, sol, griffe) and resets every player. Each update call then moves every player one step,
 * resolves jumps and collisions against those tables, and returns a gameResult naming losers,
 * winners and the current column. draw renders one horizontal strip per player, followed by a
 * full-screen overlay with countdown, progress, lives and the level banner. Every drawing, sound,
 * vibration and geometry test goes through the static DrawingInterface. update and draw do nothing
 * useful until launch has set playing, launched, width and Joueur.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace dalvavia
{
    public class jeux
    {
        /// <summary>
        /// Returns the largest column key found in any of the three tables, plus 5. loadMap stores
        /// the result in tailleTotal, which becomes the finish column. Example: bloc keys up to 40,
        /// sol keys up to 33 and griffe keys up to 56 give 56 + 5 = 61. With all three tables empty
        /// the result is 5.
        /// </summary>
        public int getTailleMaps()
        {
            int max = 0;
            // Each table is checked for Count > 0 first because Enumerable.Max throws
            // InvalidOperationException on an empty key set.
            if (bloc.Count > 0) { max = Math.Max(bloc.Keys.Max(), max); }
            if (sol.Count > 0) { max = Math.Max(sol.Keys.Max(), max); }
            if (griffe.Count > 0) { max = Math.Max(griffe.Keys.Max(), max); }
            return max + 5;
        }
        /// <summary>
        /// Pixel size of one column and of one vertical level. It converts column and level indices
        /// to and from scrollX and scrollY; for example, level 2 has its top at 160 px.
        /// </summary>
        public int BlocWidth = 80;
        /// <summary>
        /// Horizontal speed factor. update adds (int)(60 * dt * vitesse) to scrollX, so at dt =
        /// 1/60 a player advances 8 px per call.
        /// </summary>
        int vitesse = 8;
        /// <summary>
        /// Number of update calls in the rising phase of a jump: progdesaut counts up to this
        /// value. Half of it (13) is used as progdesaut when a player starts falling off a ledge.
        /// </summary>
        int etapeSaut = 26;
        public bool ShowScore = true;
        /// <summary>
        /// Passed unchanged, together with the other jump values, to debutSaut and finSaut, which
        /// compute the per-frame change in jump speed.
        /// </summary>
        const float accelerationSaut = 9.81f;
        /// <summary>
        /// Jump speed handed to saute while the jump input is held, and passed to debutSaut and
        /// finSaut.
        /// </summary>
        float def_vitesseSaut = 9f;
        public Boolean showNiveauDescend = true;
        /// <summary>
        /// Static, so every jeux instance shares one interface. The DrawingItfc property reads and
        /// writes this field, which means constructing another jeux replaces the interface for all
        /// instances.
        /// </summary>
        public static DrawingInterface drawingInterface;
        private DrawingInterface DrawingItfc { get { return drawingInterface; } set { drawingInterface = value; } }
        /// <summary>
        /// Set by launch; it stays null until then, and update and draw both iterate it.
        /// </summary>
        public joueur[] Joueur;
        /// <summary>
        /// Key is the column index (the encoded position plus 1); the value lists the levels
        /// stacked in that column. update and draw treat levels below 3 as a column rising from the
        /// ground and levels of 3 or more as a single block floating at that height. Level 0 is
        /// never drawn.
        /// </summary>
        public Dictionary<int, List<int>> bloc = new Dictionary<int, List<int>>();
        /// <summary>
        /// Same keying as bloc. A column whose list contains 0 makes a player at scrollY 0 lose,
        /// and draw shows it with the "trou" sprites.
        /// </summary>
        public Dictionary<int, List<int>> sol = new Dictionary<int, List<int>>();
        /// <summary>
        /// Same keying as bloc. Each level places a triangular hazard whose base sits at (level -
        /// 1) * BlocWidth.
        /// </summary>
        public Dictionary<int, List<int>> griffe = new Dictionary<int, List<int>>();
        /// <summary>
        /// Maps a level name to its encoded string. launch(string, joueur[]) looks names up here,
        /// and launchNext checks that a name exists here.
        /// </summary>
        public Dictionary<string, string> list_map = new Dictionary<string, string>();
        public Boolean playing = false;
        /// <summary>
        /// Timer for the level banner. launch sets it to 1; update counts it down through two
        /// phases chosen by showNiveauDescend, and 0 means the banner is hidden.
        /// </summary>
        public float showNiveau = 0;
        /// <summary>
        /// Set by launch to two thirds of the interface height.
        /// </summary>
        int bottom;
        /// <summary>
        /// Screen width, copied from the interface in launch. update uses it to derive the player's
        /// column from scrollX, and draw uses it for horizontal placement.
        /// </summary>
        int width;
        /// <summary>
        /// Gate for draw: until launch sets it, draw only clears the screen.
        /// </summary>
        Boolean launched = false;
        /// <summary>
        /// Column reached in the latest update call, overwritten for each player in turn.
        /// </summary>
        public int position = 0;
        /// <summary>
        /// Finish column, computed by loadMap. Reaching it exactly records a win, and it is the
        /// denominator of the progress bar.
        /// </summary>
        public int tailleTotal = 0;

        /// <summary>
        /// Registers every built-in level under its name and stores the drawing interface into the
        /// shared static field. No level is parsed here; parsing happens in loadMap when one is
        /// launched.
        /// </summary>
        public jeux(DrawingInterface p)
        {
            // Every value is read by loadMap: dot-separated tokens, where a one-character token
            // switches the section and any other token is a level character followed by a decimal
            // column. The first multi-character token falls under the initial section "d", which
            // has no case, so loadMap ignores it.
            list_map.Add("solo_1", "30.b.126.230.133.g.110.117.118.13.135.s.027.028.029.031.032");
            list_map.Add("solo_2", "30.b.311.312.313.314.315.316.317.318.319.320.321.224.127.13.27.g.413.421.s.00.01.010.011.012.013.014.015.016.017.018.019.02.020.021.022.023.025.026.08.09");
            list_map.Add("solo_3", "30.b.210.113.313.114.116.217.218.219.124.13.27.28.29.g.413.319.133.135.s.011.012.015.020.021.022.023.025.026.04.05.06");
            list_map.Add("solo_4", "30.b.10.412.516.620.724.828.829.830.833.934.738.739.24.640.641.542.543.444.445.351.352.353.38.g.12.933.149.453.156.s.01.010.011.012.013.014.015.016.017.018.019.020.021.022.023.024.025.026.027.028.029.03.030.031.032.033.034.035.036.037.038.039.040.041.042.043.044.045.046.047.048.05.055.057.058.06.07.08.09");
            list_map.Add("solo_5", "30.b.311.214.318.319.320.321.422.423.424.327.528.529.13.130.530.531.532.233.533.234.534.635.136.636.637.638.339.441.742.343.645.147.548.251.451.252.253.354.355.356.357.260.163.168.27.173.g.111.124.427.634.439.141.541.443.155.175.177.s.010.012.013.015.016.025.04.05.057.058.059.06.061.062.064.065.066.067.069.070.071.072.08.09");
            list_map.Add("solo_6", "30.b.11.310.510.311.511.312.612.313.613.314.614.315.615.316.616.317.517.318.518.319.519.320.620.321.621.422.722.423.723.424.724.425.825.526.826.527.827.528.728.529.729.530.131.634.635.739.740.844.845.846.647.448.249.25.750.751.752.753.18.39.g.611.414.714.617.829.231.132.946.747.548.349.150.853.28.s.00.010.011.012.013.014.015.016.017.018.019.02.020.021.022.023.024.025.026.027.028.029.03.030.033.034.035.036.037.038.039.04.040.041.042.043.044.045.046.047.048.06.07.09");
            list_map.Add("solo_7", "30.b.12.32.127.231.232.233.134.135.335.136.441.146.250.156.157.158.162.163.363.164.364.165.365.166.17.37.g.113.119.42.120.137.138.139.140.541.463.465.169.47.s.028.029.030.047.048.049.051.052.053.054.055.059.060.061");
            list_map.Add("solo_8", "30.b.10.110.118.123.327.431.334.535.336.338.639.340.342.743.344.346.847.348.154.155.156.157.258.159.160.161.162.17.18.19.g.121.131.434.436.438.139.440.141.442.444.446.147.947.448.149.257.259.170.29.s.01.011.019.020.022.040.048.06.063.071.072");
            list_map.Add("solo_9", "30.b.10.412.516.620.724.828.730.731.732.932.733.933.134.634.934.635.935.a36.636.a37.637.a38.238.638.a39.639.24.a40.240.a41.342.343.344.345.845.346.846.347.647.159.263.264.265.169.38.g.114.115.120.121.126.127.13.139.739.340.b41.447.747.148.15.365.s.01.02.035.036.037.041.042.043.044.045.046.047.053.054.06.066.067.068.07.070.071.072.073");
            list_map.Add("solo_10", "30.b.1109.1110.1111.2113.1114.1115.213.116.317.320.121.321.322.426.427.530.531.633.634.736.737.147.251.355.459.563.667.668.669.672.673.674.578.579.19.g.1101.1102.1103.1116.1117.1118.1119.421.129.134.135.153.16.160.167.769.174.774.181.187.194.195.s.01.0112.02.025.026.027.03.043.044.045.048.049.050.055.056.057.058.062.063.064.065.069.070.071.072.076.077.078.079.080");
            list_map.Add("solo_11", "30.b.10.a100.a101.a102.a103.a104.a105.a106.a107.9111.9112.9113.8115.a117.7117.6119.412.b121.5121.4123.c125.c126.c127.3127.3128.c129.3129.413.d130.3130.c131.3131.3132.3133.3134.3135.3136.3137.3138.3139.414.3140.415.119.319.420.421.422.423.125.229.333.437.24.541.645.749.853.957.a61.b65.c69.d73.e77.38.f81.g85.h89.h91.h92.h93.h94.e95.c96.a97.a98.a99.g.b101.b107.d129.e130.4130.d131.4137.4138.1142.515.419.520.19.i91.f95.d96.b97.s.01.0100.0101.0102.0103.0104.0105.0106.0107.0108.0109.0110.0111.0112.0113.0114.0115.0116.0117.0118.0119.0120.0121.0122.0123.0124.0125.0126.0127.0128.0129.0130.0131.0132.0133.0134.0135.0136.0137.0138.0139.0140.0141.02.026.027.028.03.030.031.032.033.034.035.036.037.038.039.040.041.042.043.044.045.046.047.048.049.05.050.051.052.053.054.055.056.057.058.059.06.060.061.062.063.064.065.066.067.068.069.07.070.071.072.073.074.075.076.077.078.079.08.080.081.082.083.084.085.086.087.088.089.090.091.092.093.094.095.096.097.098.099");
            list_map.Add("solo_12", "30.b.111.215.220.127.327.128.13.139.339.140.244.146.348.349.453.154.454.455.357.358.g.110.112.116.119.12.121.427.129.130.131.132.439.14.141.142.143.147.148.149.150.159.164.170.172.s.01.013.017.018.09");
            list_map.Add("solo_13", "151.b.110.211.315.419.12.120.523.627.128.230.433.434.435.436.138.145.249.250.251.355.356.357.458.159.459.26.460.461.562.263.563.264.564.265.565.266.566.167.467.168.468.169.469.17.370.670.371.671.372.672.373.773.374.774.375.775.176.476.876.177.477.877.178.478.878.179.579.779.18.280.580.780.281.581.282.582.283.384.488.489.19.490.391.392.293.g.119.220.330.133.536.238.139.195.s.024.025.026.034.035.036.085.086.087.088.089.090.091");
            list_map.Add("solo_14", "30.b.129.136.240.241.441.242.442.243.g.11.113.119.126.542.16.17.18.s.011.012.018.02.020.027.028.030.047");
            list_map.Add("solo_15", "30.b.11.111.413.315.116.316.317.517.318.518.319.519.121.624.728.729.730.731.144.25.39.g.10.110.419.124.125.126.129.130.131.831.135.147.16.s.012.013.014.015.017.018.019.02.020.03.034.036.037.04.041.042.043.07");
            list_map.Add("solo_16", "30.b.311.316.127.13.231.335.439.340.341.346.152.256.360.364.27.g.121.122.151.158.464.167.169.s.010.011.012.013.014.015.016.017.037.038.039.040.041.042.043.044.057.09");
            list_map.Add("solo_17", "30.b.11.413.517.621.725.226.626.627.628.629.829.630.631.632.933.434.834.835.536.836.a37.837.838.839.840.b41.843.744.c45.745.246.746.747.748.d49.749.25.750.651.552.e53.453.853.e54.354.754.e55.355.e56.e57.e58.f59.f60.f61.f62.f63.g64.g65.g66.g67.g68.g69.g70.175.g75.h79.279.h80.280.h81.281.182.g82.183.g83.i83.383.184.g84.185.g85.f86.f87.j87.487.f88.f89.39.g.326.731.534.636.346.953.157.159.168.h68.186.g86.187.g87.k87.587.188.g88.189.g89.s.0105.0106.0107.015.016.017.020.021.053.054.055.06");
            list_map.Add("solo_18", "30.b.117.221.226.132.141.245.146.349.g.111.14.140.153.154.155.160.s.010.012.03.033.047.05.058.059");
            list_map.Add("solo_19", "90.b.10.110.412.214.516.318.120.620.422.224.724.526.328.828.130.630.432.932.234.734.536.338.838.24.640.442.942.744.546.848.651.952.755.859.962.38.185.289.190.191.192.193.393.194.497.g.a32.a42.a52.a62.165.167.175.177.195.196.197.597.198.199.s.039.040.041.042.043.044.045.046.047.048.049.050.051.052.053.054.055.056.057.058.059");
            list_map.Add("solo_20", "30.b.110.120.13.130.234.338.442.546.547.548.549.550.551.751.352.353.354.555.556.557.558.559.560.261.561.462.363.663.364.664.665.666.667.668.269.670.671.672.674.675.676.680.681.g.123.124.454.361.164.165.768.170.772.s.011.012.013.014.021.04.044.045.052.053.054.059.07.076.077.079.08.080.081.09");
            list_map.Add("solo_21", "30.b.211.315.12.320.321.322.426.230.530.332.333.334.634.335.336.337.338.738.842.946.947.948.949.950.a53.a54.b57.a58.d58.d59.959.26.860.561.562.563.564.467.668.g.11.330.435.436.139.143.146.147.153.154.155.165.166.167.567.171.s.03.059.060.061");
            list_map.Add("solo_22", "30.b.12.123.227.230.331.532.533.534.435.141.142.143.144.145.26.160.264.269.175.g.118.128.330.132.632.633.634.535.245.15.153.s.011.012.013.017.039.040.046.047.052.054.059.061.062.063.065.066.067.068.070.071.072.073.074");
            list_map.Add("solo_23", "30.b.311.213.214.318.319.320.321.322.323.324.325.126.426.427.428.429.13.430.531.532.533.534.535.636.637.638.639.740.741.742.843.844.745.746.747.448.948.449.949.450.950.451.951.27.g.125.226.127.548.150.a50.151.a51.152.153.154.155.156.157.s");
            list_map.Add("solo_24", "30.b.214.318.518.319.519.320.520.321.521.322.622.323.623.324.624.325.625.326.626.327.328.429.430.431.432.333.334.335.336.536.337.537.737.338.538.738.239.539.540.141.541.542.543.244.544.15.29.g.424.838.641.642.344.150.151.152.s.010.011.012.013.015.016.02.03.04.06.07.08");
            list_map.Add("solo_25", "30.b.11.313.314.315.318.319.12.320.323.324.325.13.132.236.237.238.342.343.344.146.348.349.350.452.453.454.556.557.158.558.361.362.363.364.366.367.368.369.27.170.171.172.173.473.474.475.28.29.g.115.415.120.420.125.425.126.142.246.450.554.258.658.159.464.466.273.575.s");
            list_map.Add("solo_26", "60.b.3100.6100.3101.5101.3102.2103.2104.2105.5106.311.1126.2130.1131.1132.2136.1137.1138.2142.3146.415.416.12.520.624.625.729.833.834.938.a42.a43.b47.c51.d55.e59.26.e60.e61.f65.f66.27.f71.271.f72.f73.b74.675.186.290.394.395.595.396.696.697.698.699.g.6101.1106.1110.1119.1121.1147.1148.1149.1150.1151.170.371.c74.775.695.197.798.199.s.012.013.014.015.016.017.020.021.022.023.024.025.028.029.030.031.032.033.036.037.038.039.040.041.044.045.046.047.048.049.052.053.054.055.056.057.058.062.063.064.065.066.067.068.09");
            list_map.Add("solo_27", "30.b.211.315.116.419.420.421.721.422.722.423.723.424.724.125.425.725.426.726.427.727.228.428.728.229.429.230.131.139.339.155.355.17.g.112.216.821.123.525.828.529.231.132.439.143.144.149.15.455.s.00.01.02");
            list_map.Add("solo_28", "30.b.11.413.517.120.621.125.725.229.829.130.131.331.631.132.632.133.633.933.234.634.235.635.236.636.a37.637.638.b41.142.246.25.350.355.356.357.358.359.460.461.462.463.364.365.366.367.567.368.568.269.569.270.570.271.571.572.39.g.431.731.732.734.735.736.737.738.139.c41.152.158.672.174.s.012.013.014.015.016.017.018.019.021.022.023.024.026.027.028.048.049.050.054.055.056.057");
            list_map.Add("solo_29", "60.b.10.412.516.620.422.423.424.724.425.426.427.428.828.429.829.430.830.431.831.432.832.433.833.134.534.934.135.535.935.136.536.936.137.537.937.238.838.239.839.24.240.840.241.841.543.544.846.847.848.38.g.119.126.526.128.636.637.142.146.948.s.010.011.012.013.06.07.08.09");
            list_map.Add("solo_30", "60.b.1107.2111.2112.2113.3117.4121.5125.6129.7133.8137.9141.a145.b149.b150.b151.b152.a153.a154.9155.9156.8157.8158.4159.4160.4161.4162.9162.4163.9163.4164.9164.4165.7168.7169.7170.7171.1181.1186.126.230.134.140.340.341.146.250.251.252.253.356.357.358.359.460.461.462.463.564.565.566.567.668.171.275.280.285.389.493.394.395.396.397.498.g.110.1100.5159.a164.5165.1166.117.8171.1172.1174.118.13.234.440.353.158.163.164.165.667.768.177.178.182.183.186.192.494.495.496.497.199.s.0115.0116.0117.0118.0119.0120.0122.0123.0124.0125.0126.0127.0129.0130.0131.0132.0133.0134.0136.0137.0138.0139.0140.0141.0143.0144.0145.0146.0147.0148.0150.0151.0152.0153.0154.0155.0183.0184");
            list_map.Add("multi", "180.b.1100.2104.3108.1110.4112.2114.5116.3118.1120.6120.4122.2124.7124.5126.3128.8128.1130.6130.4132.9132.2134.7134.5136.9137.3138.9138.9139.9140.9141.8142.8143.8144.7145.7146.7147.6148.1149.3149.6149.6150.5151.5152.1154.3154.5156.5157.1159.3159.5161.5162.1164.3164.1179.2183.3187.3191.3192.3193.4197.4198.4199.5203.5204.6208.7212.7213.8217.8218.8219.9223.a227.a228.a229.9234.8235.7236.6237.5238.4239.3240.3241.3242.3243.4247.4248.4249.1262.1263.1264.1265.1266.127.1274.2278.2279.328.2280.3284.3285.3286.1288.4288.1289.4289.1290.4290.1291.4291.1292.4292.4293.1303.2307.3311.3312.4316.5320.5321.6325.7329.7330.8334.9338.9339.a343.b347.b348.135.6351.c352.d356.d357.d358.c362.d363.d364.d365.c366.c367.c368.7369.7370.7371.7372.7373.7374.1375.1376.1377.1378.7379.7380.1381.1382.1383.1384.7385.7386.6387.5388.5389.239.3390.3391.7391.7392.7393.8394.1421.2425.3429.343.4433.5437.5438.5439.5440.5441.5442.3443.3444.3445.3446.6446.9446.3447.6447.9447.3448.6448.9448.a449.3449.6449.245.a450.3450.6450.3451.7451.9451.a452.7452.b453.7453.b454.7454.b455.4455.8455.b456.4456.8456.b457.4457.8457.b458.4458.7458.4459.7459.246.b460.4460.7460.1461.b461.4461.7461.1462.b462.7462.1463.b463.7463.7464.4465.7465.4466.7466.4467.7467.1468.4468.4469.247.447.4470.7470.7471.2472.7472.7475.3476.7476.7477.7478.248.448.4480.7481.7482.5484.6488.249.449.7492.8496.8497.250.450.9501.1503.a505.a506.151.551.b510.c514.e514.c515.e515.c516.e516.c517.e517.c518.c519.152.552.c520.c522.c523.c524.c525.e525.c526.e526.c527.e527.c528.e528.a529.153.553.a530.a531.a532.c532.a533.a534.a535.a538.a539.154.554.1540.a540.a543.a544.9545.9546.9547.8548.8549.8550.6551.6552.6553.9554.2555.2556.a558.6558.a559.6559.156.556.2561.2562.a564.6564.2566.2567.a569.6569.a570.6570.a575.6575.9576.9577.258.6580.6581.6582.1583.6583.8583.6584.6585.6586.2587.6587.6588.6589.259.1593.260.261.1630.2634.4634.2635.4635.2636.4636.1637.4637.1638.1639.1640.2642.2643.2644.1648.365.1653.1654.1659.366.1664.1665.1670.2674.1675.1676.2680.1681.1682.1683.3684.3685.470.1711.1717.172.2721.1722.1723.1728.1729.1734.1739.1740.1746.2750.3754.3755.3756.3757.276.3760.3761.3762.3763.3764.3765.2766.3767.3768.3769.277.4772.278.478.179.479.180.480.1800.2804.3808.181.2810.3814.2816.1818.182.283.284.285.586.g.111.112.1138.4149.4154.4159.4164.1170.120.5249.1252.2264.428.2290.5290.13.7351.d362.8369.2375.2381.8393.9394.1398.1400.1406.1410.1412.1426.4443.a446.a451.1453.1455.c458.5458.c460.8460.2463.1464.8467.8472.1473.8478.1502.2503.f514.d520.d522.f528.b529.d532.b535.b540.2540.1541.7551.3555.3556.256.656.3561.3562.3566.3567.7589.2593.1605.1613.1614.1622.5634.5637.3644.1684.1685.1686.1687.1688.1689.1690.1699.1701.1718.1719.1720.1724.1725.1726.1727.1730.1731.1732.1733.1735.1736.1737.1738.1747.1748.1749.4757.3766.1770.5772.1775.1776.1777.1780.1781.1786.1787.1788.579.1791.1792.1793.1802.686.187.s.0101.0102.0103.0111.0112.0113.0121.0122.0123.0131.0132.0133.0185.0186.0187.0188.0189.0190.0191.0192.0193.0194.0195.0196.0197.0198.0199.0200.0201.0202.0203.0204.0205.0206.0207.0208.0209.0210.0211.0212.0213.0214.0215.0216.0217.0218.0219.0220.0221.0222.0223.0224.0225.0226.0227.0228.0229.0250.0251.0309.0310.0311.0312.0313.0314.0315.0316.0317.0318.0319.0320.0321.0322.0323.0324.0331.0332.0333.0334.0335.0336.0337.0338.0339.0340.0341.0342.0343.0344.0345.0346.0347.0348.0349.0350.0351.0352.0353.0354.0358.0359.036.0360.0361.0362.0363.0364.0365.0366.0367.0368.0369.037.0370.0371.0372.0373.038.040.041.042.0423.043.044.0478.0479.0480.0483.0484.0485.0488.0489.0490.0493.0494.0495.0498.0499.0500.0505.0506.0509.0510.0511.0514.0515.0516.0519.0520.0521.0524.0525.0526.0529.0530.0531.0534.0535.0536.0537.0543.0544.0545.0546.0547.0548.0549.0550.0551.0552.0553.0558.0559.0564.0569.0570.0571.0572.0573.0574.0575.063.064.0646.0647.065.0650.0651.0656.0657.066.0661.0662.0667.0668.067.0712.0741.0753.0754.0755.0758.0759.0760.0761.0762.0763.0764.0768.0806.0807.0808.0812.0813.0814.093.094.095");
            // Assigned through the property, so this replaces the static interface used by every
            // instance.
            DrawingItfc = p;
        }
        /// <summary>
        /// Rebuilds bloc, sol and griffe from one encoded level string, then recomputes
        /// tailleTotal. Callers pass the string itself, not its name; launch(string, ...) does the
        /// name lookup first.
        /// </summary>
        public void loadMap(string map)
        {

            //découpage de map string
            string[] mapListe = map.Split('.');
            // Fresh dictionaries are needed so that columns from the previously loaded level do
            // not remain.
            bloc = new Dictionary<int, List<int>>();
            sol = new Dictionary<int, List<int>>();
            griffe = new Dictionary<int, List<int>>();
            // "d" matches no case below, so tokens are skipped until the first b, g or s marker
            // appears.
            string mark = "d";
            foreach (string mapData in mapListe)
            {
                // Any one-character token is taken as a section marker. A data token therefore
                // needs a level character plus at least one digit; a trailing marker with nothing
                // after it simply adds nothing.
                if (mapData.Length == 1)
                {
                    mark = mapData;
                    continue;
                }
                else
                {
                    switch (mark)
                    {
                        case "b":
                            // The first character gives the level through getNiveau, and the
                            // remaining digits plus 1 give the column. Example: "312" gives level
                            // 3 at column 13, "a36" gives level 10 at column 37, and "09" gives
                            // level 0 at column 10. Non-digit remaining text makes Convert.ToInt16
                            // throw FormatException.
                            int newVal = getNiveau(mapData.Substring(0, 1)), Pos = Convert.ToInt16(mapData.Substring(1)) + 1;
                            // A column that appears again gets the new level appended to its list.
                            // Duplicate levels are kept, so one column can hold several stacked
                            // entries.
                            if (!bloc.ContainsKey(Pos))
                            {
                                bloc.Add(Pos, new List<int>(){
                                    newVal
                                });
                            }
                            else
                            {
                                bloc[Pos].Add(newVal);
                            }
                            break;
                        // Same decoding as the b section, stored into griffe.
                        case "g":
                            newVal = getNiveau(mapData.Substring(0, 1));
                            Pos = Convert.ToInt16(mapData.Substring(1)) + 1;
                            if (!griffe.ContainsKey(Pos))
                            {
                                griffe.Add(Pos, new List<int>(){
                                    newVal
                                });
                            }
                            else
                            {
                                griffe[Pos].Add(newVal);
                            }
                            break;
                        // Same decoding as the b section, stored into sol; a level of 0 here is
                        // the value that update and draw test for.
                        case "s":
                            newVal = getNiveau(mapData.Substring(0, 1));
                            Pos = Convert.ToInt16(mapData.Substring(1)) + 1;
                            if (!sol.ContainsKey(Pos))
                            {
                                sol.Add(Pos, new List<int>(){
                                    newVal
                                });
                            }
                            else
                            {
                                sol[Pos].Add(newVal);
                            }
                            break;
                    }
                }
            }
            // Must run after all three tables are filled, because getTailleMaps reads their keys.
            tailleTotal = getTailleMaps();
        }
        /// <summary>
        /// Shorthand for getPos(X_Y, false): the part before the first underscore.
        /// </summary>
        private int getPos(string X_Y)
        {
            return getPos(X_Y, false);
        }
        /// <summary>
        /// Splits the text at '_' and returns part 0, or part 1 when niveau is true, converted to a
        /// short. Example: "4_7" gives 4, or 7 with niveau true. A missing part throws
        /// IndexOutOfRangeException.
        /// </summary>
        private int getPos(string X_Y, Boolean niveau)
        {
            if (niveau)
            {
                return Convert.ToInt16(X_Y.Split('_')[1]);
            }
            return Convert.ToInt16(X_Y.Split('_')[0]);
        }
        /// <summary>
        /// Drops the fraction of val: the Math.Truncate result is turned into text, a comma decimal
        /// separator is normalised to a dot, and the part before the dot is parsed. Examples: 2.7
        /// gives 2 and -2.7 gives -2. The value must fit the Int16 range (-32768 to 32767) for
        /// Convert.ToInt16.
        /// </summary>
        public static int Truncate(double val)
        {
            string[] truncPartList = Math.Truncate(val).ToString().Replace(',', '.').Split('.');
            return Convert.ToInt16(truncPartList[0]);
        }

        /// <summary>
        /// Advances the game by dt seconds for every player and returns what happened. When playing
        /// is false, the returned gameResult carries nothing added by this method.
        /// </summary>
        public gameResult update(float dt)
        {
            gameResult result = new gameResult(0);
            if (playing)
            {
                // A single player with playerManette -1 freezes the banner timer, the countdown
                // and all movement for every player; launch sets this state on the first player in
                // multi, non-chrono mode.
                Boolean wait_joueur = false;
                foreach (joueur j in Joueur)
                {
                    if (j.playerManette == -1)
                    {
                        wait_joueur = true;
                    }
                }

                foreach (joueur j in Joueur)
                {
                    // The banner timer sits inside the player loop, so it is decremented once per
                    // player on each call: with two players it runs down at twice the rate.
                    if (!wait_joueur && showNiveau != 0)
                    {
                        if (showNiveauDescend)
                        {
                            showNiveau -= dt;
                        }
                        else
                        {
                            showNiveau -= dt;
                        }
                        // Two phases: when the descending phase reaches 0 or below, the timer is
                        // rearmed to 1 with showNiveauDescend false. When that second phase also
                        // runs out, the timer is pinned at 0, which stops further countdown and
                        // hides the banner in draw.
                        if (showNiveau <= 0 && showNiveauDescend)
                        {
                            showNiveauDescend = false;
                            showNiveau = 1f;
                        }
                        else if (showNiveau <= 0)
                        {
                            showNiveau = 0;
                        }
                    }
                    // Players with waitingExplosion set skip countdown, movement and collision
                    // entirely on this call.
                    if (!wait_joueur && !j.waitingExplosion)
                    {
                        // Starting countdown. Tracing with StartCompteurEtapeSon at 3 and
                        // StartCompteur at 3: a "ding" plays as the counter drops past 3, 2 and 1,
                        // and StartCompteurEtapeSon steps down to 0. On the call where the counter
                        // reaches 0 or below, StartCompteurEtapeSon drops to -1 without a sound.
                        if (j.StartCompteur > 0)
                        {
                            j.StartCompteur -= dt;
                            if (j.StartCompteurEtapeSon >= j.StartCompteur)
                            {
                                if (j.StartCompteurEtapeSon > 0)
                                {
                                    DrawingItfc.PlaySound("ding");
                                }
                                j.StartCompteurEtapeSon--;
                            }
                        }
                        else
                        {
                            // The "dong" and vibration fire only once StartCompteurEtapeSon has
                            // reached -1. Setting it back to 3 sends the following calls into the
                            // movement branch, so a player first moves on the call after the dong.
                            if (j.StartCompteurEtapeSon == -1 && j.StartCompteur <= 0)
                            {
                                DrawingItfc.PlaySound("dong");
                                DrawingItfc.Vibration(j.playerManette, 0.3f, 0.3f, 0.5f);
                                j.StartCompteurEtapeSon = 3;
                            }
                            else
                            {
                                if (j.gainDeVieBuffer > 0)
                                {
                                    // Decays at 3 per second. draw enlarges the last life icon
                                    // while this is positive, so a buffer of 1 lasts about 0.33 s.
                                    j.gainDeVieBuffer -= dt * 3;
                                }
                                //permet de garder l'info de la position précédente
                                j.lscrollX = j.scrollX;
                                //pas de droite forcé
                                j.scrollX += (int)(60 * dt * vitesse);
                                // position du crane sur le plateau de jeux
                                int xLayerIdTronquer = Truncate(Convert.ToDouble((j.scrollX - width / 2 + BlocWidth) / BlocWidth));
                                // The divisions here are integer divisions, so each value is
                                // already a whole column before Truncate. Example with width 1280
                                // and scrollX 1000: xLayerIdTronquer = (1000 - 640 + 80) / 80 = 5,
                                // xLayerId = 360 / 80 = 4, and xLayerIdLeft = (360 + 40) / 80 = 5.
                                // Thus xLayerId trails by one column and xLayerIdLeft switches
                                // half a column after it.
                                int xLayerId = Truncate(Convert.ToDouble((j.scrollX - width / 2) / BlocWidth));
                                int xLayerIdLeft = Truncate(Convert.ToDouble((j.scrollX - width / 2 + BlocWidth / 2) / BlocWidth));
                                // Overwritten on each pass of the player loop, so with several
                                // players both position and result.position hold the column of the
                                // last player processed.
                                position = xLayerIdTronquer;
                                result.position = xLayerIdTronquer;
                                // saute is called on every update call while the input is held.
                                if (j.sauteEnfonce)
                                {
                                    j.saute(def_vitesseSaut);
                                }

                                // position haute inter bloc
                                j.lscrollY = j.scrollY;
                                // variation de déplacement bas
                                j.score++;
                                // score and scoreBuffer each grow by one per moving call, so they
                                // count calls rather than pixels travelled.
                                j.scoreBuffer++;
                                // si "encoursdesaut == 1" == pour petite déviation à l'arrivé en hauteur
                                if (j.encoursdesaut == 1 && j.progdesaut <= etapeSaut)
                                {
                                    // Rising phase: encoursdesaut 1 while progdesaut is at most
                                    // etapeSaut. The value returned by debutSaut is subtracted
                                    // from the speed, the speed is added to scrollY, and at
                                    // progdesaut 26 the state switches to 2 (falling).
                                    j.vitesseSaut -= DrawingItfc.debutSaut(dt, BlocWidth, j.vitesseSaut, def_vitesseSaut, etapeSaut, j.progdesaut, accelerationSaut);
                                    j.scrollY += (int)j.vitesseSaut;
                                    j.progdesaut++;
                                    if (j.progdesaut == etapeSaut)
                                    {
                                        j.encoursdesaut = 2;
                                    }
                                    float coef = ((float)j.progdesaut / (float)etapeSaut);
                                    // Tilt curve that is 0 at both ends of the rise and 1 in the
                                    // middle. Example: progdesaut 13 gives coef 0.5 and an angle
                                    // of 1; progdesaut 26 gives coef 1 and -(1)^2 + 1 = 0;
                                    // progdesaut 1 gives about 0.148.
                                    j.angleCrane = (float)(-Math.Pow((coef - 0.5f) * 2, 2) + 1);
                                }
                                else
                                if (j.encoursdesaut == 2)
                                {
                                    j.angleCrane = 0;
                                    // Falling phase: the value returned by finSaut is added to the
                                    // speed, scrollY drops by the speed, and progdesaut counts
                                    // down. Landing on blocks is handled further down, after this
                                    // step.
                                    j.vitesseSaut += DrawingItfc.finSaut(dt, BlocWidth, j.vitesseSaut, def_vitesseSaut, etapeSaut, j.progdesaut, accelerationSaut);
                                    j.scrollY -= (int)j.vitesseSaut;
                                    j.progdesaut--;
                                    // Only scrollY <= 0 decides this, whatever progdesaut holds.
                                    // The player is then snapped to the ground and the jump state
                                    // is cleared.
                                    if ((j.progdesaut == 0 && j.scrollY <= 0) || j.scrollY <= 0)
                                    {
                                        j.scrollY = 0;
                                        j.progdesaut = 0;
                                        j.encoursdesaut = 0;
                                    }
                                }
                                // position centrale du crane
                                int xPosCraneCentre = width / 2 + xLayerIdTronquer * BlocWidth - BlocWidth; ;
                                // position gauche du crane
                                int xPosCrane = width / 2 + xLayerId * BlocWidth - BlocWidth;


                                //joueur perdant==================================
                                if ((sol.ContainsKey(xLayerIdLeft)) && (sol[xLayerIdLeft].Contains(0)) && j.scrollY == 0)
                                {
                                    // Ground loss: the sol column at xLayerIdLeft contains 0 and
                                    // the player sits exactly at scrollY 0. Any height above 0
                                    // passes over it. This branch also skips every block, hazard
                                    // and finish check for this call.
                                    result.addPerdant(j);
                                }
                                else
                                {
                                    // add bloc si nécessaire par erreur
                                    if (j.encoursdesaut == 0 && j.scrollY > 0)
                                    {
                                        // State 0 with scrollY above 0 means the player is
                                        // standing on a block. If no level in column xLayerId has
                                        // its top (level * 80) equal to scrollY, the player starts
                                        // falling with progdesaut 13. Example: scrollY 160 with
                                        // levels [1, 2] first sets falling for 80, then 160
                                        // matches, restores the state and breaks.
                                        if (bloc.ContainsKey(xLayerId))
                                        {
                                            // Saved because a non-matching level earlier in the
                                            // list may already have overwritten progdesaut before
                                            // a match restores it.
                                            int tmp_progdesaut = j.progdesaut;
                                            foreach (int valP in bloc[xLayerId])
                                            {
                                                if (valP * BlocWidth != j.scrollY)
                                                {
                                                    j.encoursdesaut = 2;
                                                    j.progdesaut = etapeSaut / 2;// indique que le crane c'est déplacé 1 levelArea du bas
                                                }
                                                else
                                                {
                                                    j.encoursdesaut = 0;
                                                    j.progdesaut = tmp_progdesaut;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No block at all in the column under the player, so
                                            // they fall.
                                            j.encoursdesaut = 2;
                                            j.progdesaut = etapeSaut / 2;// indique que le crane c'est déplacé 1 levelArea du bas
                                        }
                                    }

                                    // ok si collision moitié face gauche à partir du centre du cr (fin vers milieu de zone pendant le saut) 
                                    if (bloc.ContainsKey(xLayerIdTronquer))
                                    {
                                        // Set when a wall check below records a loss; the continue
                                        // that follows then skips the hazard and finish checks for
                                        // this player.
                                        Boolean passedFall = false;
                                        foreach (int valDessus in bloc[xLayerIdTronquer])
                                        {
                                            // collision dessus
                                            if (valDessus > 0 && j.encoursdesaut == 2)
                                            {
                                                // Landing while falling: the movement segment from
                                                // (lscrollX, lscrollY) to (scrollX, scrollY) is
                                                // tested against the block top at valDessus * 80,
                                                // widened by 1 px on each side. It is tested over
                                                // the centre column and the trailing column, plus a
                                                // copy of the path shifted 40 px left. Example:
                                                // width 1280 and column 5 give xPosCraneCentre = 640
                                                // + 400 - 80 = 960.
                                                if (DrawingItfc.SegIntersect(j.scrollX, j.scrollY, j.lscrollX, j.lscrollY, xPosCraneCentre - 1, valDessus * BlocWidth, xPosCraneCentre + BlocWidth + 1, valDessus * BlocWidth)
                                                    || DrawingItfc.SegIntersect(j.scrollX, j.scrollY, j.lscrollX, j.lscrollY, xPosCrane - 1, valDessus * BlocWidth, xPosCrane + BlocWidth + 1, valDessus * BlocWidth)
                                                    || DrawingItfc.SegIntersect(j.scrollX - BlocWidth / 2, j.scrollY, j.lscrollX - BlocWidth / 2, j.lscrollY, xPosCrane - 1, valDessus * BlocWidth, xPosCrane + BlocWidth + 1, valDessus * BlocWidth)
                                                )
                                                {
                                                    j.scrollY = valDessus * BlocWidth;
                                                    j.encoursdesaut = 0;
                                                    j.progdesaut = 0;
                                                    break;
                                                }
                                            }
                                            // pour le haut des marches quand on veut monter
                                            if (j.encoursdesaut == 2 && bloc.ContainsKey(xLayerId))
                                            {
                                                // Step tops: while still falling, the movement path
                                                // shifted one block left is tested against block
                                                // tops in column xLayerId. This runs once for each
                                                // level in the current column, and a break here
                                                // leaves only this inner loop.
                                                foreach (int val in bloc[xLayerId])
                                                {
                                                    if (DrawingItfc.SegIntersect(j.scrollX - BlocWidth, j.scrollY, j.lscrollX - BlocWidth, j.lscrollY, xPosCrane - 1, val * BlocWidth, xPosCrane + BlocWidth + 1, val * BlocWidth)
                                                        || DrawingItfc.SegIntersect(j.scrollX - BlocWidth, j.scrollY, j.lscrollX - BlocWidth, j.lscrollY, xPosCraneCentre - 1, val * BlocWidth, xPosCraneCentre + BlocWidth + 1, val * BlocWidth)
                                                    )
                                                    {
                                                        j.scrollY = val * BlocWidth;
                                                        j.encoursdesaut = 0;
                                                        j.progdesaut = 0;
                                                        break;
                                                    }
                                                    // collision dessous
                                                    if (val * BlocWidth >= j.scrollY * .98 && val * BlocWidth <= j.scrollY * 1.05)
                                                    {
                                                        // Near-miss snap: a top within 98%–105% of scrollY
                                                        // ends the fall there. Example: scrollY 162 with
                                                        // level 2 gives 160, which lies inside 158.76–170.1,
                                                        // so scrollY becomes 160.
                                                        j.scrollY = val * BlocWidth;
                                                        j.encoursdesaut = 0;// tombe
                                                        j.progdesaut = 0;
                                                    }
                                                }
                                            }
                                        }
                                        // Wall loss in the current column. A level below 3 kills
                                        // if its top is above the player: level 2 (top 160) kills
                                        // at scrollY 80. A level of 3 or more kills only strictly
                                        // inside its single block: level 4 kills for scrollY
                                        // between 240 and 320, so a player on the ground passes
                                        // beneath it.
                                        foreach (int val in bloc[xLayerIdTronquer])
                                        {
                                            if (val * BlocWidth > j.scrollY && (val < 3))
                                            {
                                                result.addPerdant(j);
                                                passedFall = true;
                                                break;
                                            }
                                            else if (val >= 3 && j.scrollY < (val) * BlocWidth && j.scrollY > (val - 1) * BlocWidth)
                                            {
                                                result.addPerdant(j);
                                                passedFall = true;
                                                break;
                                            }
                                        }
                                        // continue moves on to the next player, skipping the
                                        // hazard and finish checks.
                                        if (passedFall)
                                        {
                                            passedFall = false;
                                            continue;
                                        }
                                    }
                                    else
                                    if ((j.encoursdesaut == 2) && (bloc.ContainsKey(xLayerId)))
                                    {
                                        // The current column has no block, but the trailing column
                                        // does: while falling, land on its top if either the path
                                        // shifted one block left (only for levels above 0) or the
                                        // unshifted path crosses it.
                                        foreach (int val in bloc[xLayerId])
                                        {
                                            if ((val > 0 && DrawingItfc.SegIntersect(j.scrollX - BlocWidth, j.scrollY, j.lscrollX - BlocWidth, j.lscrollY, xPosCrane - 1, val * BlocWidth, xPosCrane + BlocWidth + 1, val * BlocWidth))
                                                || DrawingItfc.SegIntersect(j.scrollX, j.scrollY, j.lscrollX, j.lscrollY, xPosCrane - 1, val * BlocWidth, xPosCrane + BlocWidth + 1, val * BlocWidth)
                                            )
                                            {
                                                j.scrollY = val * BlocWidth;
                                                j.encoursdesaut = 0;
                                                j.progdesaut = 0;
                                                break;
                                            }
                                        }
                                    }
                                    // retour du sol
                                    if (j.scrollY < 0)
                                    {
                                        // Safety clamp: nothing may end below ground level, so any
                                        // jump state is cleared as well.
                                        j.encoursdesaut = 0;
                                        j.progdesaut = 0;
                                        j.scrollY = 0;
                                    }

                                    // collision pics&griffes
                                    if (griffe.ContainsKey(xLayerIdTronquer))
                                    {
                                        Boolean passedGriffe = false;
                                        foreach (int val in griffe[xLayerIdTronquer])
                                        {
                                            // Triangle with its base at (val - 1) * 80 across the
                                            // centre column and its apex 40 px in, 5 px below the
                                            // next level. Example: val 1 at xPosCraneCentre 960
                                            // gives corners (960, 0), (1000, 75) and (1040, 0).
                                            int verticalePosition = (val - 1);
                                            int xL2 = xPosCraneCentre, yL2 = verticalePosition * BlocWidth;
                                            int xL3 = xPosCraneCentre + BlocWidth / 2, yL3 = (verticalePosition + 1) * BlocWidth - 5;
                                            int xL4 = xPosCraneCentre + BlocWidth, yL4 = verticalePosition * BlocWidth;
                                            // Four sample points of the player are tested: the
                                            // current point, 40 px above it, and 80 px and 40 px
                                            // behind it.
                                            if (DrawingItfc.TriangleCollisionCheck(j.scrollX, j.scrollY, xL2, yL2, xL3, yL3, xL4, yL4)
                                                || DrawingItfc.TriangleCollisionCheck(j.scrollX, j.scrollY + BlocWidth / 2, xL2, yL2, xL3, yL3, xL4, yL4)
                                                || DrawingItfc.TriangleCollisionCheck(j.scrollX - BlocWidth, j.scrollY, xL2, yL2, xL3, yL3, xL4, yL4)
                                                || DrawingItfc.TriangleCollisionCheck(j.scrollX - BlocWidth / 2, j.scrollY, xL2, yL2, xL3, yL3, xL4, yL4)
                                            )
                                            {
                                                result.addPerdant(j);
                                                passedGriffe = true;
                                                break;
                                            }
                                        }
                                        // A hazard loss skips the finish check for this call.
                                        if (passedGriffe)
                                        {
                                            passedGriffe = false;
                                            continue;
                                        }
                                    }
                                    // A win is recorded only when the column equals tailleTotal
                                    // exactly, and only for a player who did not lose earlier in
                                    // this same call.
                                    if (xLayerIdTronquer == tailleTotal)
                                    {
                                        result.addGagnant(j);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The result returned by every call, including the empty one built at the start when
            // playing is false.
            return result;
        }
        /// <summary>
        /// Uses only the first character; an empty string throws IndexOutOfRangeException.
        /// </summary>
        public int getNiveau(string val) { return getNiveau(val[0]); }
        /// <summary>
        /// Level is the character's index in the alias alphabet: '0'–'9' give 0–9, 'a' gives 10,
        /// 'd' gives 13 and 'A' gives 36. A character outside the alphabet gives -1.
        /// </summary>
        public int getNiveau(char val)
        {
            string aliasLevelArea = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTWXYZ";
            int result = aliasLevelArea.IndexOf(val);
            return result;
        }

        /// <summary>
        /// Random.Next includes min and excludes max; a new Random is created on every call.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            Random random = new Random();
            return random.Next(min, max);
        }
        /// <summary>
        /// Renders one horizontal strip per player, then switches to the full screen for the
        /// overlay, summary and banner. Before launch it only clears the screen.
        /// </summary>
        public void draw()
        {
            DrawingItfc.Clear();
            if (!launched)
            {
                return;
            }
            DrawingItfc.StartDrawing();

            // Each player gets an equal horizontal strip of the screen height, drawn from that
            // player's own scrollX.
            for (int indJoueur = 0; indJoueur < Joueur.Length; indJoueur++)
            {
                joueur j = Joueur[indJoueur];
                // Uses width / 3 where update uses width / 2. Tile positions below come from the
                // absolute column xLayerIdTronquer + xID, so this value only shifts which range of
                // columns the loop visits.
                int xLayerIdTronquer = Truncate(Convert.ToDouble((j.scrollX - width / 3 + BlocWidth) / BlocWidth));
                int yGrilleHeight = DrawingItfc.Height / Joueur.Length;
                // With several players, the current batch is ended and the drawing area is
                // narrowed to this player's strip before drawing starts again.
                if (Joueur.Length > 1)
                {
                    DrawingItfc.EndDrawing();
                    DrawingItfc.DrawingArea(false, 0, yGrilleHeight * indJoueur, DrawingItfc.Width, yGrilleHeight);
                    DrawingItfc.StartDrawing();
                }
                // Baseline of the ground in this strip. Example: two players at height 720 give
                // yGrilleHeight 360, and player 0 gets 360 - 40 = 320.
                int yBase = yGrilleHeight * (indJoueur + 1) - BlocWidth / 2;
                if (Joueur.Length == 1)
                {
                    // A single player uses two thirds of the height. Example at 720: yBase 480 and
                    // threshold 480 - 160 = 320; scrollY 400 pushes yBase to 480 - 320 + 400 =
                    // 560, so the view follows the player upward.
                    yBase = yGrilleHeight / 3 * 2;
                    if (j.scrollY > yGrilleHeight / 3 * 2 - BlocWidth * 2)
                        yBase += -(yGrilleHeight / 3 * 2 - BlocWidth * 2) + j.scrollY;
                }
                else
                {
                    // Same follow rule for split strips, with a threshold of yGrilleHeight - 160.
                    if (j.scrollY > yGrilleHeight - BlocWidth * 2)
                    {
                        yBase += -(yGrilleHeight - BlocWidth * 2) + j.scrollY;
                    }
                }
                // Stored on the player so that other code can read the baseline of this strip.
                j.bottom = yBase;
                DrawingItfc.DrawSprite("fondciel", 0, yGrilleHeight * indJoueur, width, yGrilleHeight);
                DrawingItfc.DrawSprite("fondsol", 0, yBase - BlocWidth / 2, width, yGrilleHeight / 2);
                // Shifts the whole scene left by a fifth of the width: 256 px at width 1280.
                int decalleHMax = width / 5;
                #region Draw - Sol\bloc\griffe
                // Visits columns from half a screen behind to one screen ahead: at width 1280 this
                // is xID -8 to 16, which is 25 columns.
                for (int xID = -(width / BlocWidth / 2); xID <= width / BlocWidth; xID++)
                {
                    int tmpNiveauId;
                    if (sol.ContainsKey(xID + xLayerIdTronquer))
                    {
                        tmpNiveauId = 0;
                        Boolean ExistNextBloc = false, ExistLastBloc = false;
                        // A 0 in sol marks a gap tile. It is tiled as level 1 when alone, or level
                        // 2 with a flag for each neighbouring column that also holds 0.
                        if (sol[xID + xLayerIdTronquer].Contains(0))
                        {
                            tmpNiveauId = 1;
                            if (sol.ContainsKey(xID + xLayerIdTronquer + 1) && sol[xID + xLayerIdTronquer + 1].Contains(0))
                            {
                                tmpNiveauId = 2;
                                ExistNextBloc = true;
                            }
                            if (sol.ContainsKey(xID + xLayerIdTronquer - 1) && sol[xID + xLayerIdTronquer - 1].Contains(0))
                            {
                                tmpNiveauId = 2;
                                ExistLastBloc = true;
                            }
                        }
                        // Sprite choice for a gap: alone uses "trou-1", a left neighbour only uses
                        // "trou-2-3", neighbours on both sides use "trou-2-2", and a right
                        // neighbour only uses "trou-2-1".
                        if (DrawingItfc.UseSprite)
                        {
                            if (tmpNiveauId == 1)
                            {
                                DrawingItfc.DrawSprite("trou-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth / 2 + 5, BlocWidth, BlocWidth);
                            }
                            else if (tmpNiveauId == 2 && ExistLastBloc != false && !ExistNextBloc)
                            {
                                DrawingItfc.DrawSprite("trou-2-3", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth / 2 + 5, BlocWidth, BlocWidth);
                            }
                            else if (tmpNiveauId == 2 && ExistLastBloc != false && ExistNextBloc != false)
                            {
                                DrawingItfc.DrawSprite("trou-2-2", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth / 2 + 5, BlocWidth, BlocWidth);
                            }
                            else if (tmpNiveauId == 2 && !ExistLastBloc)
                            {
                                if (ExistNextBloc)
                                {
                                    DrawingItfc.DrawSprite("trou-2-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth / 2 + 5, BlocWidth, BlocWidth);
                                }
                            }
                        }
                        else
                        {
                            if (tmpNiveauId == 1)
                            {
                                // Without sprites, only isolated gaps are drawn, as a white line
                                // at the baseline.
                                DrawingItfc.DrawLine(new penStyle(255, 255, 255, 2), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase, (width - j.scrollX) + (xLayerIdTronquer + 1 + xID) * BlocWidth, yBase);
                            }
                        }
                    }
                    if (bloc.ContainsKey(xID + xLayerIdTronquer))
                    {
                        foreach (int val in bloc[xID + xLayerIdTronquer])
                        {
                            tmpNiveauId = 0;
                            Boolean ExistNextBloc = false, ExistLastBloc = false;
                            // Level 0 entries are not drawn. Neighbour flags look for the same
                            // level in the adjacent columns, so a run of equal heights is drawn as
                            // joined end, middle and start pieces.
                            if (val != 0)
                            {
                                tmpNiveauId = 1;
                                if (bloc.ContainsKey(xID + xLayerIdTronquer + 1) && bloc[xID + xLayerIdTronquer + 1].Contains(val))
                                {
                                    tmpNiveauId = 2;
                                    ExistNextBloc = true;
                                }
                                if (bloc.ContainsKey(xID + xLayerIdTronquer - 1) && bloc[xID + xLayerIdTronquer - 1].Contains(val))
                                {
                                    tmpNiveauId = 2;
                                    ExistLastBloc = true;
                                }
                                if (DrawingItfc.UseSprite)
                                {
                                    // Below level 3 the sprite spans from the baseline up to the
                                    // top (height BlocWidth * val). From level 3 up, a one-block
                                    // sprite "bloc-3…" is drawn at that height, which matches the
                                    // single-block wall rule in update.
                                    if (val < 3)
                                    {
                                        if (tmpNiveauId == 1)
                                        {
                                            DrawingItfc.DrawSprite("bloc-" + Math.Min(3, val), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth * val);
                                        }
                                        else if (tmpNiveauId == 2 && ExistLastBloc != false && !ExistNextBloc)
                                        {
                                            DrawingItfc.DrawSprite("bloc-" + Math.Min(3, val) + "-3", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth * val);
                                        }
                                        else if (tmpNiveauId == 2 && ExistLastBloc != false && ExistNextBloc != false)
                                        {
                                            DrawingItfc.DrawSprite("bloc-" + Math.Min(3, val) + "-2-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth * val);
                                        }
                                        else if (tmpNiveauId == 2 && !ExistLastBloc)
                                        {
                                            if (ExistNextBloc)
                                            {
                                                DrawingItfc.DrawSprite("bloc-" + Math.Min(3, val) + "-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth * val);
                                            }
                                        }
                                    }
                                    else if (tmpNiveauId == 1)
                                    {
                                        DrawingItfc.DrawSprite("bloc-" + Math.Min(3, val), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth);
                                    }
                                    else if (tmpNiveauId == 2 && ExistLastBloc != false && !ExistNextBloc)
                                    {
                                        DrawingItfc.DrawSprite("bloc-3-3", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth);
                                    }
                                    else if (tmpNiveauId == 2 && ExistLastBloc != false && ExistNextBloc != false)
                                    {
                                        DrawingItfc.DrawSprite("bloc-3-2-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth);
                                    }
                                    else if (tmpNiveauId == 2 && !ExistLastBloc)
                                    {
                                        if (ExistNextBloc)
                                        {
                                            DrawingItfc.DrawSprite("bloc-3-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth);
                                        }
                                    }
                                }
                                else
                                {
                                    // Without sprites, every level is drawn as a green rectangle
                                    // of full height, including levels of 3 and more.
                                    DrawingItfc.DrawRectangle(new penStyle(0, 255, 0, 2), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * val, BlocWidth, BlocWidth * val);
                                }
                            }
                        }
                    }
                    if (griffe.ContainsKey(xID + xLayerIdTronquer))
                    {
                        foreach (int val in griffe[xID + xLayerIdTronquer])
                        {
                            if (val != 0)
                            {
                                // valY is the level of the hazard's base. Levels above 2 (valY >
                                // 1) use "griffe-2", and the others use "griffe-1"; the sprite is
                                // lowered 6 px.
                                var valY = val - 1;
                                if (DrawingItfc.UseSprite)
                                {
                                    {
                                        if (valY > 1)
                                        {
                                            DrawingItfc.DrawSprite("griffe-2", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * (valY + 1) + 6, BlocWidth, BlocWidth);
                                            continue;
                                        }
                                    }
                                    DrawingItfc.DrawSprite("griffe-1", (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * (valY + 1) + 6, BlocWidth, BlocWidth);
                                }
                                else
                                {
                                    // Without sprites, the hazard is outlined with three orange
                                    // lines.
                                    DrawingItfc.DrawLine(new penStyle(255, 130, 0, 2), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * valY, (width - j.scrollX) + (xLayerIdTronquer + 1 + xID) * BlocWidth, yBase - BlocWidth * valY);
                                    DrawingItfc.DrawLine(new penStyle(255, 130, 0, 2), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth + BlocWidth / 2 - decalleHMax, bottom - BlocWidth * valY - BlocWidth, (width - j.scrollX) + (xLayerIdTronquer + 1 + xID) * BlocWidth, yBase - BlocWidth * valY);
                                    DrawingItfc.DrawLine(new penStyle(255, 130, 0, 2), (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase - BlocWidth * valY, (width - j.scrollX) + (xLayerIdTronquer + xID) * BlocWidth + BlocWidth / 2, yBase - BlocWidth * valY - BlocWidth);
                                }
                            }
                        }
                    }
                    // The finish marker is drawn at column tailleTotal, one block to the left and
                    // one level up.
                    if ((xID + xLayerIdTronquer) == tailleTotal)
                    {
                        DrawingItfc.DrawSprite("fin", width - j.scrollX + (xLayerIdTronquer + xID) * BlocWidth - BlocWidth - decalleHMax, yBase - BlocWidth, BlocWidth, BlocWidth);
                    }
                    // Ground decoration for a single player only: one character of terrain picks
                    // the sprite "sol-" plus that character ('0' means none), and one character of
                    // bottom_terrain, multiplied by BlocWidth, lowers it.
                    if (Joueur.Length == 1)
                    {
                        string terrain = "40001002010030400010020004030010020030100402000030043000200100004003001", bottom_terrain = "10011011001110001010010110", terrainPos = "0", BottomTerrainPos = "0";
                        // A negative remainder makes Substring throw; the empty catch skips that
                        // tile and keeps drawing.
                        try
                        {
                            // Both strings are indexed cyclically by the column. The level offset
                            // Niveau * 7 shifts the terrain pattern between levels, and the +100
                            // keeps the index non-negative for columns down to -100.
                            terrainPos = terrain.Substring((xLayerIdTronquer + xID + (100) + (ActualGame.Niveau * 7)) % (terrain.Length - 1), 1);
                            BottomTerrainPos = (bottom_terrain.Substring((xLayerIdTronquer + xID + (100)) % (bottom_terrain.Length - 1), 1));
                            if (terrainPos != "0")
                            {
                                DrawingItfc.DrawSprite("sol-" + terrainPos, width - j.scrollX + (xLayerIdTronquer + xID) * BlocWidth - decalleHMax, yBase + BlocWidth / 2 + BlocWidth * Convert.ToInt16(BottomTerrainPos), -1, -1);
                            }
                        }
                        catch { }
                    }
                }
                #endregion
                if (DrawingItfc.UseSprite)
                {
                    {
                        if (j.showCrane)
                        {
                            // Passes angleCrane * 20 as the first argument. The sprite is pinned
                            // at the fixed screen position width / 2 - decalleHMax, and only its
                            // height follows scrollY.
                            DrawingItfc.DrawSprite("crane-1", j.angleCrane * 20, (width / 2) - decalleHMax, yBase - j.scrollY - BlocWidth + 6, BlocWidth, BlocWidth);
                        }
                    }
                }
                else
                {
                    // Without sprites, a red baseline and a white square are drawn at width / 2,
                    // without the decalleHMax shift.
                    DrawingItfc.DrawLine(new penStyle(255, 0, 0, 2), 0, yBase, width, yBase);
                    DrawingItfc.DrawRectangle(new penStyle(255, 255, 255, 1), width / 2, yBase - j.scrollY - BlocWidth - 1, BlocWidth, BlocWidth);
                }
            }
            // Ends the strip drawing and resets the area to the full screen before the overlay is
            // drawn.
            DrawingItfc.EndDrawing();
            DrawingItfc.DrawingArea(true, 0, 0, DrawingItfc.Width, DrawingItfc.Height);
            DrawingItfc.StartDrawing();
            DrawingItfc.DrawSpriteCenter("calque", DrawingItfc.Width / 2, DrawingItfc.Height / 2, -1, DrawingItfc.Height);
            #region Draw - Résumé
            {
                // Ensures that at most one waiting-player message is shown per frame, on the first
                // strip that needs one.
                Boolean messageJoueur = false;
                Boolean wait_joueur = false;
                foreach (joueur j in Joueur)
                {
                    // Unlike update, here the wait state also requires ActualGame.launched.
                    if (j.playerManette == -1 && ActualGame.launched)
                    {
                        wait_joueur = true;
                    }
                }
                {
                    for (int indJoueur = 0; indJoueur < Joueur.Length; indJoueur++)
                    {
                        joueur j = Joueur[indJoueur];
                        int xLayerIdTronquer = Truncate(Convert.ToDouble((j.scrollX - width / 2 + BlocWidth) / BlocWidth));
                        int yGrilleHeight = DrawingItfc.Height / (Joueur.Length);
                        // Multi, non-chrono mode shows a generic message; any other missing
                        // controller names the player by number (index + 1). Both dim the strip
                        // with "pixel" at 0.8.
                        if (!messageJoueur && j.playerManette == -1 && ActualGame.IsMulti && !ActualGame.IsChrono)
                        {
                            messageJoueur = true;
                            DrawingItfc.DrawSprite("pixel", 0, yGrilleHeight * indJoueur, DrawingItfc.Width, yGrilleHeight, 0.8f);
                            DrawingItfc.DrawText3(traductionEngine.getTexte("Autre joueur, prenez votre manette et appuyer sur START"), new penStyle(255, 255, 255, 1), width / 2, yGrilleHeight * indJoueur + (yGrilleHeight / 2 - DrawingItfc.GetTextSize3("T", new penStyle(1)).Y / 2), Alignement.CENTRE);
                        }
                        else
                        if (!messageJoueur && j.playerManette == -1)
                        {
                            messageJoueur = true;
                            DrawingItfc.DrawSprite("pixel", 0, yGrilleHeight * indJoueur, DrawingItfc.Width, yGrilleHeight, 0.8f);
                            DrawingItfc.DrawText3(traductionEngine.getTexte("Joueur") + " " + (indJoueur + 1) + " " + traductionEngine.getTexte("veuillez prendre une manette et appuyer sur START"), new penStyle(255, 255, 255, 1), width / 2, yGrilleHeight * indJoueur + (yGrilleHeight / 2 - DrawingItfc.GetTextSize3("T", new penStyle(1)).Y / 2), Alignement.CENTRE);
                        }
                        // Countdown digit: Truncate(StartCompteur) + 1, capped at 3. The scale is
                        // ((StartCompteur - digit) + 1)^2. Example: 2.5 gives digit 3 and scale
                        // 0.25; 2.99 gives digit 3 and scale about 0.98; so each digit shrinks as
                        // its second runs out.
                        if (!wait_joueur && j.StartCompteur > 0)
                        {
                            int numCompteur = Truncate(j.StartCompteur) + 1;
                            if (numCompteur >= 4)
                            {
                                numCompteur = 3;
                            }
                            float compteurScale = (float)Math.Pow((j.StartCompteur - numCompteur) + 1, 2);
                            DrawingItfc.DrawSpriteCenter(numCompteur.ToString(), DrawingItfc.Width / 2, ((int)((yGrilleHeight / 2) * compteurScale)) + yGrilleHeight * indJoueur, -1, yGrilleHeight / 3, compteurScale);
                        }
                        if (!wait_joueur)
                        {
                            // Only the first strip is pushed down by the interface's vertical
                            // margin.
                            int summaryMarginTop = 0;
                            if (indJoueur == 0)
                            {
                                summaryMarginTop = DrawingItfc.Ymargin;
                            }
                            // Lives are drawn 40 px below the progress bar.
                            int LifeMargin_Y = 40;

                            if (ShowScore)
                            {
                                DrawingItfc.DrawSprite("loader1", DrawingItfc.Xmargin + DrawingItfc.Xmargin169, summaryMarginTop + yGrilleHeight * indJoueur, -1, -1);
                                // The progress fill is the column divided by tailleTotal; the
                                // label is the raw score when ShowScore is set.
                                DrawingItfc.DrawSpriteProgress("loader2", DrawingItfc.Xmargin + DrawingItfc.Xmargin169, summaryMarginTop + yGrilleHeight * indJoueur, -1, -1, (float)xLayerIdTronquer / (float)tailleTotal, j.score.ToString(), traductionEngine.getTexte("J") + j.playerManette);
                            }
                            else
                            {
                                DrawingItfc.DrawSprite("loader1", DrawingItfc.Xmargin + DrawingItfc.Xmargin169, summaryMarginTop + yGrilleHeight * indJoueur, -1, -1);
                                // Without ShowScore the label is a percentage clamped to 0–100.
                                // Example: column 30 with tailleTotal 61 gives 3000 / 61 = 49, so
                                // "49%".
                                DrawingItfc.DrawSpriteProgress("loader2", DrawingItfc.Xmargin + DrawingItfc.Xmargin169, summaryMarginTop + yGrilleHeight * indJoueur, -1, -1, (float)xLayerIdTronquer / (float)tailleTotal, Math.Min(100, Math.Max(0, (xLayerIdTronquer * 100) / tailleTotal)) + "%", traductionEngine.getTexte("J") + j.playerManette);
                            }
                            // One icon per life, each 20 px apart at BlocWidth 80. Lives are
                            // hidden in training mode.
                            if (j.nbVie > 0 && !ActualGame.IsTraining)
                            {
                                for (int vie = 0; vie < j.nbVie; vie++)
                                {
                                    if (j.nbVie == vie + 1 && j.gainDeVieBuffer > 0)
                                    {
                                        // The newest life pops while the buffer is positive.
                                        // Example: buffer 0.5 gives size scale 1 + 0.5 * 4 = 3 (a
                                        // 60 px icon) and first argument 1 - 0.25 = 0.75.
                                        var i = (1f + (j.gainDeVieBuffer * 4f));
                                        float ip = (1f - (j.gainDeVieBuffer / 2f));
                                        DrawingItfc.DrawSprite(ip, "vie", DrawingItfc.Xmargin + DrawingItfc.Xmargin169 + (BlocWidth / 4) * vie, LifeMargin_Y + summaryMarginTop + (yGrilleHeight * indJoueur), (int)((BlocWidth / 4) * i), (int)((BlocWidth / 4) * i));
                                    }
                                    else
                                        DrawingItfc.DrawSprite("vie", DrawingItfc.Xmargin + DrawingItfc.Xmargin169 + (BlocWidth / 4) * vie, LifeMargin_Y + summaryMarginTop + (yGrilleHeight * indJoueur), (BlocWidth / 4), (BlocWidth / 4));
                                }
                            }
                        }

                    }
                    {
                        // The banner is hidden in multi, chrono mode and whenever the timer is 0.
                        if (showNiveau != 0)
                        {
                            if (!ActualGame.IsMulti || (ActualGame.IsMulti && !ActualGame.IsChrono))
                            {
                                float NiveauMargin_Y = 1f;
                                if (showNiveauDescend)
                                {
                                    // While descending, the banner's height fraction is 1 -
                                    // showNiveau^4. Example: a timer of 1 gives 0 (the top) and
                                    // 0.5 gives 0.9375. It then holds at 1, just above the bottom
                                    // margin, for the second phase.
                                    NiveauMargin_Y = 1 - (float)(Math.Pow(Math.Pow(showNiveau, 2), 2));
                                }
                                else
                                {
                                    NiveauMargin_Y = 1;
                                }
                                DrawingItfc.DrawText3(traductionEngine.getTexte("Niveau") + ": " + (ActualGame.Niveau + 1), new penStyle(255, 255, 255, 1), DrawingItfc.Width / 2 - DrawingItfc.Xmargin169, (int)(DrawingItfc.Height * NiveauMargin_Y) - DrawingItfc.Ymargin - DrawingItfc.GetTextSize3("2", new penStyle(1)).Y, Alignement.CENTRE);
                            }
                        }
                        // Closes the overlay batch; every path through draw after launch ends
                        // here.
                        DrawingItfc.EndDrawing();
                    }
                }
            }
            #endregion


        }
        /// <summary>
        /// Starts the level named by ActualGame.Map with the existing players. Returns false
        /// without changing anything when that name is not in list_map.
        /// </summary>
        public Boolean launchNext()
        {
            if (list_map.ContainsKey(ActualGame.Map) == false)
            {
                return false;
            }
            launch(ActualGame.Map, Joueur);
            return true;
        }
        /// <summary>
        /// Starts play on whatever level is already loaded. It sets the flags read by update and
        /// draw and copies the screen size, so it must run before those methods do anything.
        /// </summary>
        public void launch(joueur[] j)
        {
            Joueur = j;
            playing = true;
            launched = true;
            showNiveau = 1;
            showNiveauDescend = true;
            // bottom is two thirds of the interface height.
            bottom = DrawingItfc.Height / 3 * 2;
            width = DrawingItfc.Width;
            // Multi, chrono mode and training hide the score; multi, non-chrono mode and
            // non-training single play show it.
            if (ActualGame.IsMulti && ActualGame.IsChrono)
            {
                ShowScore = false;
            }
            else
            if (ActualGame.IsMulti && !ActualGame.IsChrono)
            {
                ShowScore = true;
                // Marks the first player as having no controller, which freezes update and shows
                // the join message in draw until the value is changed elsewhere.
                Joueur[0].playerManette = -1;
            }
            else
            if (ActualGame.IsTraining)
            {
                ShowScore = false;
            }
            else
            if (!ActualGame.IsTraining)
            {
                ShowScore = true;
            }
            // Every player gets a 3-second countdown, reInit, and a released jump input.
            foreach (joueur p in Joueur)
            {
                p.waitingExplosion = false;
                p.StartCompteur = 3;
                p.reInit();
                p.sauteEnfonce = false;
            }
        }
        public void launch(String map, joueur[] j)
        {
            // The lookup throws KeyNotFoundException for an unknown name; launchNext checks the
            // name first.
            map = list_map[map];
            loadMap(map);
            launch(j);
        }
    }
}
