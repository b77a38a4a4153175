/*
 * Holds the acquisition settings of one BrinoTia reader and runs its enrollment,
 * capture-and-verify and template-matching calls through the native driver. The constructor stores
 * defaults and opens one driver handle, m_px_ralsalioDevice, which every later Module1 call
 * receives. The setters only store values, except SetActiveDevice, which asks the driver to switch
 * readers. Each acquisition passes the stored settings to its Module1 function and sends a
 * negative return through ThrowOnError, which turns it into a typed exception. Otherwise it copies
 * the out values into an EnrollmentResult or VerifyResult, whose Status is the driver's
 * non-negative code.
 */
namespace Ralsalio.BrinoTia {
    using System;
    using System.Collections.Generic;
    using Ralsalio.CyriRex;

    public partial class BrinoTiaDevice {
        // Fields
        private int m_LiveQualityThreshold;

        // Methods
        public unsafe BrinoTiaDevice() {
            // The defaults are values the setters accept: the embedded coder and a template format
            // other than CFV.
            this.m_ActiveDevice = string.Empty;
            this.m_Timeout = 10;
            this.m_Consolidation = true;
            this.m_CoderAlgorithm = CoderAlgorithm.EmbeddedCoder;
            this.m_TemplateFormat = TemplateFormat.ISO_19794_2_FMR;
            this.m_MatchingTemplateListFormat = TemplateFormat.ISO_19794_2_FMR;
            this.m_SecurityLevel = ExtendedSecurityLevel.STANDARD;
            // Default live quality threshold; the acquisition window in the culture test shows
            // this 60 unless a caller sets another value.
            this.m_LiveQualityThreshold = 60;
            // The device passes itself to the driver, which can then report events back to it; the
            // handle returned here is the first argument of every later Module1 call.
            this.m_px_ralsalioDevice = Module1.Open(this);
        }

        public virtual void SetTimeout(ushort i_Timeout) {
            // Stored with no check; the ushort parameter caps it at 65535, and each Enroll and
            // CaptureVerify passes it to the driver.
            this.m_Timeout = i_Timeout;
        }

        public virtual unsafe void SetActiveDevice(string i_ActiveDeviceIdentifier) {
            // A reader that is not connected is refused, and the active reader stays as it was.
            int status = Module1.SelectReader(this.m_px_ralsalioDevice, i_ActiveDeviceIdentifier);
            // Keeps this object reachable until the native call has returned, so it cannot be
            // collected while the driver is still using its handle.
            GC.KeepAlive(this);
            // Throwing before the assignment below is what leaves m_ActiveDevice unchanged when
            // the driver refuses the reader.
            ThrowOnError(status);
            this.m_ActiveDevice = i_ActiveDeviceIdentifier;
        }

        public virtual void SetLiveQualityThreshold(int i_LiveQualityThreshold) {
            // Stored without a range check and only read back by GetLiveQualityThreshold in this
            // part of the class.
            this.m_LiveQualityThreshold = i_LiveQualityThreshold;
        }

        public virtual int GetLiveQualityThreshold() {
            return this.m_LiveQualityThreshold;
        }

        public virtual unsafe EnrollmentResult Enroll() {
            byte[] template;
            byte quality;
            byte[][] images;
            int[] widths;
            int[] heights;
            int bestImage;
            // The out arrays run in parallel: images[i], widths[i] and heights[i] describe one
            // capture, and bestImage indexes into them.
            int status = Module1.Enroll(this.m_px_ralsalioDevice, this.m_Timeout, this.m_Consolidation, (int)this.m_SecurityLevel, (int)this.m_TemplateFormat,
                                      out template, out quality, out images, out widths, out heights, out bestImage);
            GC.KeepAlive(this);
            // Only negative codes throw; any non-negative code, zero or not, reaches result.Status
            // below.
            ThrowOnError(status);
            EnrollmentResult result = new EnrollmentResult();
            result.Status = (ErrorCodes)status;
            result.Template = template;
            // The format reported is the configured one; it is not read back from the template
            // bytes.
            result.TemplateFormat = this.m_TemplateFormat;
            result.TemplateQuality = quality;
            // One ImageBuffer per returned image; widths and heights need at least as many
            // entries. With consolidation on, the enrollment test expects three images here.
            result.ImageList = new ImageBuffer[images.Length];
            for (int i = 0; i < images.Length; i++) {
                result.ImageList[i] = new ImageBuffer { Width = widths[i], Height = heights[i], Image = images[i] };
            }
            result.BestImageIndex = bestImage;
            return result;
        }

        public virtual unsafe VerifyResult CaptureVerify(byte[] i_x_ReferenceTemplate) {
            byte[] template;
            byte quality;
            byte[] image;
            int width;
            int height;
            int score;
            // Captures one finger and compares it with the reference template, using the
            // configured template format for both.
            int status = Module1.CaptureVerify(this.m_px_ralsalioDevice, this.m_Timeout, (int)this.m_SecurityLevel, (int)this.m_TemplateFormat, i_x_ReferenceTemplate,
                                             out template, out quality, out image, out width, out height, out score);
            GC.KeepAlive(this);
            ThrowOnError(status);
            VerifyResult result = new VerifyResult();
            result.Status = (ErrorCodes)status;
            result.Template = template;
            result.TemplateFormat = this.m_TemplateFormat;
            result.TemplateQuality = quality;
            // A single capture, so the list has one entry and the best image index is 0.
            result.ImageList = new ImageBuffer[] { new ImageBuffer { Width = width, Height = height, Image = image } };
            result.BestImageIndex = 0;
            // The driver returns one score, and it fills both score fields.
            result.MatchingScore = score;
            result.AuthenticationScore = score;
            return result;
        }

        public virtual unsafe VerifyResult VerifyMatch(byte[] i_x_ReferenceTemplate, IList<byte[]> i_x_MatchingTemplates) {
            int score;
            // No capture and no timeout: the reference is read in m_TemplateFormat and every list
            // entry in m_MatchingTemplateListFormat. Template, quality and images are not assigned
            // on this result.
            int status = Module1.VerifyMatch(this.m_px_ralsalioDevice, (int)this.m_SecurityLevel, (int)this.m_TemplateFormat, (int)this.m_MatchingTemplateListFormat,
                                           i_x_ReferenceTemplate, i_x_MatchingTemplates, out score);
            GC.KeepAlive(this);
            ThrowOnError(status);
            VerifyResult result = new VerifyResult();
            result.Status = (ErrorCodes)status;
            result.TemplateFormat = this.m_TemplateFormat;
            // A non-negative status other than success, such as a no-hit, is returned here rather
            // than thrown.
            result.MatchingScore = score;
            result.AuthenticationScore = score;
            return result;
        }

        /// <summary>
        /// Maps a result of -n to ErrorCodes n and throws the exception class for that code; codes
        /// without their own case throw IEDException carrying the code.
        /// </summary>
        private static void ThrowOnError(int i_Result) {
            // A negative native result is the error code negated; zero or positive is the status.
            if (i_Result >= 0) {
                return;
            }
            ErrorCodes code = (ErrorCodes)(-i_Result);
            switch (code) {
                case ErrorCodes.IED_ERR_INVALID_DEVICE_IDENTIFIER:
                    throw new InvalidDeviceIdentifierException();
                case ErrorCodes.IED_ERR_INVALID_PARAMETER:
                    throw new InvalidParameterException();
                case ErrorCodes.IED_ERR_NULL_PARAMETER:
                    throw new NULLParameterException();
                case ErrorCodes.IED_ERR_COMMUNICATION:
                    throw new CommunicationException();
                case ErrorCodes.IED_ERR_TIMEOUT:
                    // Qualified because both System and Ralsalio.CyriRex are imported here, and a
                    // bare TimeoutException would be ambiguous.
                    throw new Ralsalio.CyriRex.TimeoutException();
                case ErrorCodes.IED_ERR_INVALID_TEMPLATE:
                    throw new InvalidTemplateException();
                case ErrorCodes.IED_ERR_CANCEL_ACQUISITION:
                    throw new CancelAcquisitionException();
                case ErrorCodes.IED_ERR_FINGERS_NO_MATCH:
                    throw new FingersNoMatchException();
                case ErrorCodes.IED_ERR_BAD_QUALITY:
                    throw new BadQualityException();
                default:
                    throw new IEDException("Reader error.", code);
            }
        }
    }
}
