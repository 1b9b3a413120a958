/*
 * Holds the data of a two-phase temperature field calibration as parallel float arrays: the
 * Ho-prefixed arrays for phase one, and the setpoint, reference and output arrays for phase two.
 * The Initialize methods size the arrays to the given setpoint count and fill the result arrays
 * with NaN, which marks values not yet measured. The Clear methods reset results without changing
 * the setpoints, and ClearPhaseOneData also resets phase two. Save writes the whole object as
 * indented JSON to a per-role file through a temporary file, and Load reads it back.
 * EndControlSave archives the file under a time-stamped name before deleting it, and
 * FactoryRestore deletes the file for a role.
 */
namespace DRADETO.UI.Setup.Service.ControllerCal
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using DRADETO.Core;
    using Newtonsoft.Json;
    using SelreFen.Application.Core;

    public class TemperatureFieldDataSave
    {
        #region Fileds
        /// <summary>
        /// Default length of every array before any Initialize call. Until then the arrays hold ten
        /// zeros, not NaN.
        /// </summary>
        const int MAX_COUNT = 10;

        /// <summary>
        /// Both calibration files sit inside this directory, which Save creates when it is missing.
        /// </summary>
        internal readonly static string dirName = string.Format(@"{0}\ControllerCalibration", FilePath.Profiles);
        internal readonly static string FacFileName = string.Format(@"{0}\ControllerCalibration\TempFieldFac.JSon", FilePath.Profiles);
        internal readonly static string UserFileName = string.Format(@"{0}\ControllerCalibration\TempFieldUser.JSon", FilePath.Profiles);

        #endregion
        #region property

        private string _TexSensorName = string.Empty;
        public string TexSensorName
        {
            get { return this._TexSensorName; }
            set { this._TexSensorName = value; }
        }

        private string _TexSN = string.Empty;
        public string TexSN
        {
            get { return this._TexSN; }
            set { this._TexSN = value; }
        }

        private string _TgrdSensorName = string.Empty;
        public string TgrdSensorName
        {
            get { return this._TgrdSensorName; }
            set { this._TgrdSensorName = value; }
        }

        private string _TgrdSN = string.Empty;
        public string TgrdSN
        {
            get { return this._TgrdSN; }
            set { this._TgrdSN = value; }
        }

        /// <summary>
        /// Only ClearPhaseOneData resets this flag. Nothing in this class sets it to true, and
        /// InitializePhaseOne leaves it unchanged.
        /// </summary>
        private bool _isPhaseOneFinished = false;
        public bool IsPhaseOneFinished
        {
            get { return this._isPhaseOneFinished; }
            set { this._isPhaseOneFinished = value; }
        }

        private float[] hoSetPoints = new float[MAX_COUNT];

        public float[] HoSetPoints
        {
            get { return this.hoSetPoints; }
            set { this.hoSetPoints = value; }
        }


        private float[] hoExtRefValues = new float[MAX_COUNT];
        public float[] HoExtRefValues
        {
            get { return this.hoExtRefValues; }
            set { this.hoExtRefValues = value; }
        }

        private float[] hoMoveValues = new float[MAX_COUNT];
        public float[] HoMoveValues
        {
            get { return this.hoMoveValues; }
            set { this.hoMoveValues = value; }
        }

        private float[] hoIntDiffValues = new float[MAX_COUNT];
        public float[] HoIntDiffValues
        {
            get { return this.hoIntDiffValues; }
            set { this.hoIntDiffValues = value; }
        }

        /// <summary>
        /// Default values kept until a caller or a loaded file replaces them.
        /// </summary>
        private float heightOfTmAt0 = 17.5f;
        public float HeightOfTmAt0
        {
            get { return this.heightOfTmAt0; }
            set { this.heightOfTmAt0 = value; }
        }

        private float heightOfTmAt60 = 60.0f;
        public float HeightOfTmAt60
        {
            get { return this.heightOfTmAt60; }
            set { this.heightOfTmAt60 = value; }
        }

        private float[] setPoints = new float[MAX_COUNT];
        public float[] SetPoints
        {
            get { return this.setPoints; }
            set { this.setPoints = value; }
        }

        private float[] setDiffPoints = new float[MAX_COUNT];
        public float[] SetDiffPoints
        {
            get { return this.setDiffPoints; }
            set { this.setDiffPoints = value; }
        }

        private float[] extRefValues = new float[MAX_COUNT];
        public float[] ExtRefValues
        {
            get { return this.extRefValues; }
            set { this.extRefValues = value; }
        }

        private float[] intRefValues = new float[MAX_COUNT];
        public float[] IntRefValues
        {
            get { return this.intRefValues; }
            set { this.intRefValues = value; }
        }

        private float[] moveValues = new float[MAX_COUNT];
        public float[] MoveValues
        {
            get { return this.moveValues; }
            set { this.moveValues = value; }
        }

        private float[] diffTempValues = new float[MAX_COUNT];
        public float[] DiffTempValues
        {
            get { return this.diffTempValues; }
            set { this.diffTempValues = value; }
        }

        private float[] tairTempValues = new float[MAX_COUNT];
        public float[] TairTempValues
        {
            get { return this.tairTempValues; }
            set { this.tairTempValues = value; }
        }

        private float[] intShowValues = new float[MAX_COUNT];
        public float[] IntShowValues
        {
            get { return this.intShowValues; }
            set { this.intShowValues = value; }
        }

        private float[] outHValues = new float[MAX_COUNT];
        public float[] OutHValues
        {
            get { return this.outHValues; }
            set { this.outHValues = value; }
        }

        private float[] outLValues = new float[MAX_COUNT];
        public float[] OutLValues
        {
            get { return this.outLValues; }
            set { this.outLValues = value; }
        }

        private float[] ofValues = new float[MAX_COUNT];
        public float[] OfValues
        {
            get { return this.ofValues; }
            set { this.ofValues = value; }
        }

        private float[] uValues = new float[MAX_COUNT];
        public float[] UValues
        {
            get { return this.uValues; }
            set { this.uValues = value; }
        }

        private float[] iValues = new float[MAX_COUNT];
        public float[] IValues
        {
            get { return this.iValues; }
            set { this.iValues = value; }
        }

        #endregion

        /// <summary>
        /// 重新初始化第一阶段数据对象
        /// </summary>
        public bool InitializePhaseOne( float[] phOneSetpoints)
        {
            try
            {
                // A null array throws here, before any field is changed, and the method then
                // returns false.
                int length = phOneSetpoints.Length;

                this.hoSetPoints = new float[length];
                Array.Copy(phOneSetpoints, this.HoSetPoints, length);

                // The phase-one results and the phase-two setpoints and differences are reset to
                // NaN at the new count. The other phase-two arrays keep their old length and
                // values.
                this.hoExtRefValues = GetEmtryPoints(length);
                this.hoMoveValues = GetEmtryPoints(length);
                this.hoIntDiffValues = GetEmtryPoints(length);

                this.setPoints = GetEmtryPoints(length);
                this.setDiffPoints = GetEmtryPoints(length);
                
                return true;
            }
            catch
            {

                return false;
            }
        }

        /// <summary>
        /// 重新初始化第二阶段数据对象
        /// </summary>
        public bool InitializePhaseTwo(float[] phTwoSetpoints, float[] phTwoSetDiff)
        {
            try
            {
                // A longer phTwoSetDiff is cut to the setpoint count. A shorter one makes
                // Array.Copy throw, and the method then returns false.
                int length = phTwoSetpoints.Length;

                this.setPoints = new float[length];
                Array.Copy(phTwoSetpoints, this.setPoints, length);
                this.setDiffPoints = new float[length];
                Array.Copy(phTwoSetDiff, this.setDiffPoints, length);

                // Every phase-two result array is reset to NaN at the setpoint count, so each
                // index lines up with setPoints.
                this.extRefValues = GetEmtryPoints(length);
                this.moveValues = GetEmtryPoints(length);

                this.intRefValues = GetEmtryPoints(length);
                this.tairTempValues = GetEmtryPoints(length);

                this.outHValues = GetEmtryPoints(length);
                this.outLValues = GetEmtryPoints(length);
                this.ofValues = GetEmtryPoints(length);
                this.uValues = GetEmtryPoints(length);
                this.iValues = GetEmtryPoints(length);

                this.intShowValues = GetEmtryPoints(length);
                this.diffTempValues = GetEmtryPoints(length);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 验证setpoints是否可用
        /// </summary>
        public bool CheckPhaseTwoSetpoints()
        {
            // Rejects empty arrays and arrays of different lengths before the loop indexes both by
            // i.
            if (this.setPoints.Length == 0 || this.setDiffPoints.Length == 0
                                            || this.setPoints.Length != this.setDiffPoints.Length)
            {
                return false;
            }

            // Any NaN or infinite entry fails the check. For example, setPoints [50, NaN] returns
            // false, which is also the result right after ClearPhaseOneData fills setPoints with
            // NaN.
            for (int i = 0; i < this.setPoints.Length; i++)
            {
                if (float.IsInfinity(this.setPoints[i]) || float.IsNaN(this.setPoints[i])
                    || float.IsInfinity(this.setDiffPoints[i]) || float.IsNaN(this.setDiffPoints[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 清除第一阶段数据（同时清除第二阶段数据）
        /// </summary>
        public void ClearPhaseOneData()
        {
            this.IsPhaseOneFinished = false;

            // The count comes from hoSetPoints, which are kept as they are, so the phase-one
            // setpoints survive the clear.
            int length = this.hoSetPoints.Length;
            this.HoExtRefValues = GetEmtryPoints(length);
            this.HoIntDiffValues = GetEmtryPoints(length);
            this.HoMoveValues = GetEmtryPoints(length);

            // setPoints is reset before ClearPhaseTwoData runs because that method takes its
            // length from setPoints. For example, with 5 phase-one setpoints and 3 phase-two
            // setpoints, every phase-two array ends up holding 5 NaN values.
            this.setPoints = GetEmtryPoints(length);
            this.setDiffPoints = GetEmtryPoints(length);

            this.ClearPhaseTwoData();
        }

        /// <summary>
        /// 清除第二阶段数据
        /// </summary>
        public void ClearPhaseTwoData()
        {
            // setPoints and setDiffPoints are left unchanged here. Only the measured and computed
            // phase-two values are reset.
            int length = this.setPoints.Length;
            this.DiffTempValues = GetEmtryPoints(length);
            this.ExtRefValues = GetEmtryPoints(length);
            this.IntRefValues = GetEmtryPoints(length);
            this.IntShowValues = GetEmtryPoints(length);
            this.IValues = GetEmtryPoints(length);
            this.UValues = GetEmtryPoints(length);
            this.MoveValues = GetEmtryPoints(length);
            this.OfValues = GetEmtryPoints(length);
            this.OutHValues = GetEmtryPoints(length);
            this.OutLValues = GetEmtryPoints(length);
            this.TairTempValues = GetEmtryPoints(length);
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        public bool Save(CalibrationRole role)
        {
            // Creating the directory and deleting a leftover temporary file happen outside the try
            // block, so errors from those steps reach the caller instead of returning false.
            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            // CalibrationRole.User selects the user file. Every other role selects the factory
            // file.
            string fileName = role == CalibrationRole.User ? UserFileName : FacFileName;
            string tempName = fileName + ".tmp";
            if (File.Exists(tempName))
            {
                // A leftover temporary file is deleted before writing, because CreateNew throws if
                // the file still exists. The old file is replaced only after the write succeeds.
                File.Delete(tempName);
            }

            // TypeNameHandling.All writes Json.NET type metadata into the JSON. Load reads it with
            // TypeNameHandling.None and a fixed target type.
            JsonSerializerSettings setting = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            string jStr = JsonConvert.SerializeObject(this,Formatting.Indented, setting);

            try
            {
                // CreateNew fails if the temporary file reappeared after the earlier delete. Any
                // failure in writing, deleting or moving returns false.
                FileStream fs = new FileStream(tempName, FileMode.CreateNew);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(jStr);
                sw.Flush();
                sw.Close();
                fs.Close();

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                File.Move(tempName, fileName);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        public static TemperatureFieldDataSave Load(CalibrationRole role)
        {
            // Load returns null when the file is missing, cannot be read, is empty or cannot be
            // deserialized, so callers must check for null.
            string fileName = role == CalibrationRole.User ? UserFileName : FacFileName;
            TemperatureFieldDataSave dataSave = new TemperatureFieldDataSave();

            if (!File.Exists(fileName))
            {
                return null;
            }

            string jStr = string.Empty;
            try
            {
                FileStream fs = new FileStream(fileName, FileMode.Open);
                StreamReader sr = new StreamReader(fs);
                jStr = sr.ReadToEnd();
                sr.Close();
                fs.Close();
            }
            catch
            {
                return null;
            }

            if (string.IsNullOrEmpty(jStr))
            {
                return null;
            }

            JsonSerializerSettings setting = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            };
            try
            {
                // Properties absent from the JSON keep the defaults of the constructed object,
                // such as the 10-element arrays.
                dataSave = (TemperatureFieldDataSave)JsonConvert.DeserializeObject(jStr, typeof(TemperatureFieldDataSave), setting);
            }
            catch
            {
                return null;
            }

            return dataSave;
        }

        /// <summary>
        /// 备份原文件并删除
        /// </summary>
        public bool EndControlSave(CalibrationRole role)
        {
            string fileName = role == CalibrationRole.User ? UserFileName : FacFileName;

            DateTimeEx datetime = DateTimeEx.Now;
            // The archive is placed in dirName as TempField_<role>_<yyyy-MM-dd_HH_mm_ss>.Json,
            // where the role is the enum name.
            string newFilename =
                string.Format(@"{0}\TempField_{1}_{2}.Json", dirName, role,
                              datetime.DateTime.ToString("yyyy-MM-dd_HH_mm_ss"));

            if (File.Exists(fileName))
            {
                try
                {
                    // File.Copy does not overwrite an existing file. A second archive made within
                    // the same second therefore throws, returns false and leaves the original file
                    // in place.
                    File.Copy(fileName, newFilename);
                    File.Delete(fileName);
                    return true;

                }
                catch
                {
                    return false;
                }
            }

            // False is also returned when there is no file to archive.
            return false;
        }

        /// <summary>
        /// 删除对应角色的校准文件
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            // Uses the Roles enum rather than CalibrationRole. User deletes the user file,
            // Integrator and Maintainer delete the factory file, and any other role deletes
            // nothing. Delete errors are swallowed.
            switch (role)
            {
                case Roles.User:
                    {
                        try
                        {
                            if (File.Exists(UserFileName))
                                File.Delete(UserFileName);
                        }
                        catch { }
                        break;
                    }
                case Roles.Integrator:
                case Roles.Maintainer:
                    {
                        try
                        {
                            if (File.Exists(FacFileName))
                                File.Delete(FacFileName);
                        }
                        catch { }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns an array of the given length filled with NaN. A length of 0 gives an empty
        /// array.
        /// </summary>
        private static float[] GetEmtryPoints(int length)
        {
            List<float> list = new List<float>();
            for (int i = 0; i < length; i++)
            {
                list.Add(float.NaN);
            }

            return list.ToArray();
        }
    }
}
