using System;
namespace BelmeLia.Wpf.Controls {
    /// <summary>
    /// Clase para convertir diferentes tipos de Grados, Minutos y Segundos
    /// </summary>
    public static class GPSDMSHelper {

        /// <summary>
        /// Convierte a grados decimales
        /// </summary>
        /// <param name="valueDegree">Grados</param>
        /// <param name="valueMinute">Minutos</param>
        /// <param name="valueSecond">Segundos en decimal</param>
        /// <returns>Retorna double con la conversión correspondiente</returns>
        public static Double DegreeMinuteSecondToDegree(Int32 valueDegree, Int32 valueMinute, Double valueSecond) {
            return valueDegree + valueMinute / 60.0 + valueSecond / 3600.0;
        }

        /// <summary>
        /// Convierte a grados y minutos enteros con los decimales en la tupla
        /// </summary>
        /// <param name="valueDegree">Grados</param>
        /// <param name="valueMinute">Minutos</param>
        /// <param name="valueSecond">Segundos en decimal</param>
        /// <returns>Retorna tupla con los grados y minutos con los decimales</returns>
        public static Tuple<Int32, Double> DegreeMinuteSecondToDegreeMinute(Int32 valueDegree, Int32 valueMinute, Double valueSecond) {
            Double minute = valueMinute + valueSecond / 60.0;
            return new Tuple<Int32, Double>(valueDegree, minute);
        }

        /// <summary>
        /// Convierte a grados enteros y minutos con decimales
        /// </summary>
        /// <param name="value">Grados en decimal</param>
        /// <returns>Retorna tupla con grados enteros y minutos con decimal</returns>
        public static Tuple<Double, Double> DegreeToDegreeMinute(Double value) {
            double fullDegree = value;
            int degree = (int)fullDegree;
            double minute = (fullDegree - degree) * 60;

            return new Tuple<Double, double>(degree, minute);
        }

        /// <summary>
        /// Convierte a grados, minutos enteros y segundos con decimales
        /// </summary>
        /// <param name="value">Grados en decimal</param>
        /// <returns>Retorna tupla con grados, minutos enteros y segundos con decimal</returns>
        public static Tuple<Double, Double, Double> DegreeToDegreeMinuteSecond(Double value) {
            double FullDegree = value;
            int degree = (int)FullDegree;
            double minute = (FullDegree - degree) * 60;

            int minuteEntero = (int)minute;
            double second = (minute - minuteEntero) * 60;

            return new Tuple<Double, double, double>(degree, minuteEntero, second);
        }

        /// <summary>
        /// Convierte a grados: enteros, minutos enteros y segundos con decimal
        /// </summary>
        /// <param name="valueDegree">Valor de grados</param>
        /// <param name="valueMinute">Valor de minutos en decimal</param>
        /// <returns>Retorna tupla con grados: enteros, minutos enteros y segundos con decimal</returns>
        public static Tuple<Int32, Int32, Double> DegreeMinuteToDegreeMinuteSecond(Int32 valueDegree, Double valueMinute) {
            Double second = (valueMinute - (int)valueMinute) * 60;
            return new Tuple<Int32, Int32, Double>(valueDegree, (int)valueMinute, second);
        }

        /// <summary>
        /// Convierte a grados
        /// </summary>
        /// <param name="valueDegree">Grados</param>
        /// <param name="valueMinute">Minutos</param>
        /// <returns>Retorna double con la conversión a grados</returns>
        public static Double DegreeMinuteToDegree(Int32 valueDegree, Double valueMinute) {
            return valueDegree + valueMinute / 60.0;
        }
        public static Double DegreeMininuteSecondConverter(GPSDMS.InputType type, Double degree, Double minute, Double second) {
            Double result = 0;
            switch (type) {
                case GPSDMS.InputType.DegreeDecimal:
                    result = degree;
                    break;
                case GPSDMS.InputType.DegreeMinuteDecimal:
                    result = DegreeMinuteToDegreeDecimal((int)degree, minute);
                    break;
                case GPSDMS.InputType.DegreeMinuteSecondDecimal:
                    result = DegreeMinuteSecondToDegreeDecimal((int)degree, (int)minute, second);
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Convierte de grados y minutos a grados decimales
        /// </summary>
        /// <param name="degree">Grados en entero</param>
        /// <param name="minute">Minutos con decimales</param>
        /// <returns>Retorna double con la conversión</returns>
        public static Double DegreeMinuteToDegreeDecimal(Int32 degree, Double minute) {
            return degree + (minute / 60.0);
        }

        /// <summary>
        /// Convierte de grados, minutos y segundos a grados decimales
        /// </summary>
        /// <param name="degree">Grados en entero</param>
        /// <param name="minute">Minutos en entero</param>
        /// <param name="second">Segundos con decimales</param>
        /// <returns>Retorna double con la conversión</returns>
        public static Double DegreeMinuteSecondToDegreeDecimal(Int32 degree, Int32 minute, Double second) {
            return degree + (minute / 60.0) + (second / 3600.0);
        }
    }
}
