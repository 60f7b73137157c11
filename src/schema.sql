-- Schema of the library's PostgreSQL database: a table tb<Name> for each Library.Business class,
-- the slip statuses, and the SQL functions behind Get_Function and Get_Proceuere.
-- It can be run again on a database that already holds it.
-- In the reports only posted slips and vouchers count (TinhTrangPhieu = 1, Đã ghi sổ), a
-- period's movements run from its NgayBatDau, and dates compare as whole days.
-- Slip kinds (PhuongThucNhapXuat): 1 NhapHang, 2 XuatHang, 3 NhapHangTraLai, 4 XuatHangTraLai.
-- Voucher kinds (PhuongThucThuChi): 1 ThuCongNo, 2 ChiCongNo, 3 ThuKhac, 4 ChiKhac.

CREATE TABLE IF NOT EXISTS tbDVT (ID_DVT text PRIMARY KEY, TenDVT text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbCauHinh (ID int PRIMARY KEY, ThamSo text, GiaTri text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbChiPhi (ID_ChiPhi text PRIMARY KEY, TenChiPhi text, LoaiTangGiamChiPhi boolean);
CREATE TABLE IF NOT EXISTS tbDanhMucKho (STT int, ID_Kho text PRIMARY KEY, TenKho text, HoTenThuKho text, DienThoai text, DiaChiKho text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbDoiTuong (ID_DoiTuong text PRIMARY KEY, TenDoiTuong text, GhiChu text);
CREATE TABLE IF NOT EXISTS tbHangHoa (ID_HangHoa text PRIMARY KEY, TenHang text, ID_DVT text, ID_DVT_QuyDoi text, QuyCach text, ID_NhomHang text,
    DonGiaBan float8, DonGiaMua float8, SoLuongTonMax float8, SoLuongTonMin float8, ThueVAT int, DienGiai text, LaDichVu boolean);
CREATE TABLE IF NOT EXISTS tbKhachHang (ID_KhachHang text PRIMARY KEY, ID_DoiTuong text, TenKhachHang text, DiaChi text, Fax text, Email text,
    DienThoai text, GioiHanCongNo float8);
CREATE TABLE IF NOT EXISTS tbKyHanThanhToan (ID_KyHanThanhToan text PRIMARY KEY, MoTaKyHanThanhToan text, SoNgayKyHanThanhToan int);
CREATE TABLE IF NOT EXISTS tbNhomHang (ID_NhomHang text PRIMARY KEY, TenNhomHang text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbPhuongThucThanhToan (ID_PhuongThucThanhToan text PRIMARY KEY, TenPhuongThucThanhToan text);
CREATE TABLE IF NOT EXISTS tbTinhTrangPhieu (TinhTrangPhieu int PRIMARY KEY, MoTaTinhTrangPhieu text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbLyDoThuChi (ID_LyDoThuChi serial PRIMARY KEY, MoTaPhieuThuChi text, PhieuThu boolean);
CREATE TABLE IF NOT EXISTS tbLyDoThuChi_CongNo (ID_LyDoThuChi_CongNo serial PRIMARY KEY, MoTaLyDoThuChi_CongNo text, ID_LyDoThuChi int, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbKyLamViec (ID_KyLamViec serial PRIMARY KEY, TenKyLamViec text, NgayBatDau timestamp, NgayKetThuc timestamp,
    DangLamViec boolean, Hidden boolean,
    KyHieuPhieu text GENERATED ALWAYS AS ('T' || lpad(extract(month FROM NgayBatDau)::int::text, 2, '0')) STORED);
CREATE TABLE IF NOT EXISTS tbHangHoa_SoDuDauKy (ID_HangHoa_SoDuDauKy serial PRIMARY KEY, ID_HangHoa text, ID_KyLamViec int, ID_Kho text,
    SoDuDauKy_QuyDoi float8, SoDuDauKy_TonKho float8, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbKhachHang_SoDuDauKy (ID_KhachHang_SoDuDauKy serial PRIMARY KEY, ID_KhachHang text, ID_KyLamViec int,
    SoDuDauKy_PhaiThu float8, SoDuDauKy_PhaiTra float8, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbPhieuNhapXuatHang (ID_PhieuNhapXuatHang serial PRIMARY KEY, SoPhieu text, SoChungTu text, ID_KhachHang text,
    TenKhachHang text, DiaChi text, DienThoai text, UserName text, NgayLapPhieu timestamp, KyHanThanhToan int, BienSoXe text, ThueVAT float8,
    GiamGia float8, ThanhTien float8, SoTienThanhToan float8, TongCong float8, KieuCongNo int, PhuongThucNhapXuat int, TinhTrangPhieu int,
    GhiChuPhieuNhapXuat text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbPhieuNhapXuatHangChiTiet (ID_PhieuNhapXuatHangChiTiet serial PRIMARY KEY, ID_PhieuNhapXuatHang int, ID_HangHoa text,
    ID_Kho text, SoLuong float8, ID_DVT text, SoLuong_QuyDoi float8, ID_DVT_QuyDoi text, DonGia float8, ThanhTien float8, PhanTramCK float8,
    TienCK float8, GhiChu text, Hidden boolean);
CREATE TABLE IF NOT EXISTS tbPhieuThuChi (ID_PhieuThuChi serial PRIMARY KEY, SoPhieu text, NgayLapPhieu timestamp, PhuongThucThuChi int,
    ID_KhachHang text, TenKhachHang text, DiaChi text, SoDienThoai text, SoTien float8, UserName text, GhiChu text, Hidden boolean,
    ID_PhieuNhapXuatHang int, TinhTrangPhieu int);
CREATE TABLE IF NOT EXISTS tbPhieuThuChi_CongNo (ID_PhieuThuChi_CongNo serial PRIMARY KEY, ID_PhieuThuChi int, ID_PhieuNhapXuatHang int,
    TienPhaiThu float8, TienThanhToan float8, GhiChu text);

INSERT INTO tbTinhTrangPhieu (TinhTrangPhieu, MoTaTinhTrangPhieu, Hidden)
VALUES (0, 'Đang duyệt', false), (1, 'Đã ghi sổ', false), (2, 'Hủy', false)
ON CONFLICT DO NOTHING;

-- The largest number (the digits ending SoPhieu) given to slips of one kind dated within the range, 0 when there is none.
CREATE OR REPLACE FUNCTION Get_SoPhieuMax_NhapXuat(p_ptnx int, p_tuNgay timestamp, p_denNgay timestamp) RETURNS int LANGUAGE sql STABLE AS $$
    SELECT COALESCE(MAX(substring(SoPhieu FROM '(\d+)$')::int), 0) FROM tbPhieuNhapXuatHang
    WHERE PhuongThucNhapXuat = p_ptnx AND NgayLapPhieu::date BETWEEN p_tuNgay::date AND p_denNgay::date
$$;

CREATE OR REPLACE FUNCTION Get_SoPhieuMax_ThuChi(p_pttc int, p_tuNgay timestamp, p_denNgay timestamp) RETURNS int LANGUAGE sql STABLE AS $$
    SELECT COALESCE(MAX(substring(SoPhieu FROM '(\d+)$')::int), 0) FROM tbPhieuThuChi
    WHERE PhuongThucThuChi = p_pttc AND NgayLapPhieu::date BETWEEN p_tuNgay::date AND p_denNgay::date
$$;

-- Stock of one warehouse: opening at tuNgay (the period's opening plus its earlier movements), goods in
-- (NhapHang, NhapHangTraLai) and out (XuatHang, XuatHangTraLai) from tuNgay to denNgay, a row per item that has any.
CREATE OR REPLACE FUNCTION TonKhoChung_Ngay(p_idKy int, p_tuNgay timestamp, p_denNgay timestamp, p_idKho text)
RETURNS TABLE (ID_HangHoa text, TenHang text, ID_Kho text, SoDuDauKy float8, SoLuongNhap float8, SoLuongXuat float8, SoLuongTon float8,
    SoLuongTon_QuyDoi float8)
LANGUAGE sql STABLE AS $$
    SELECT h.ID_HangHoa, h.TenHang, p_idKho, x.DauKy, x.Nhap, x.Xuat, x.DauKy + x.Nhap - x.Xuat, x.QuyDoi
    FROM (SELECT m.ID_HangHoa, COALESCE(SUM(m.SoLuong) FILTER (WHERE m.Loai = 0), 0) AS DauKy,
                 COALESCE(SUM(m.SoLuong) FILTER (WHERE m.Loai = 1), 0) AS Nhap,
                 COALESCE(SUM(-m.SoLuong) FILTER (WHERE m.Loai = -1), 0) AS Xuat, SUM(m.SoLuong_QuyDoi) AS QuyDoi
          FROM (SELECT s.ID_HangHoa, 0 AS Loai, s.SoDuDauKy_TonKho AS SoLuong, s.SoDuDauKy_QuyDoi AS SoLuong_QuyDoi
                FROM tbHangHoa_SoDuDauKy s
                WHERE s.ID_KyLamViec = p_idKy AND s.ID_Kho = p_idKho AND (s.SoDuDauKy_TonKho <> 0 OR s.SoDuDauKy_QuyDoi <> 0)
                UNION ALL
                SELECT ct.ID_HangHoa, CASE WHEN p.NgayLapPhieu::date < p_tuNgay::date THEN 0 WHEN p.PhuongThucNhapXuat IN (1, 3) THEN 1 ELSE -1 END,
                       CASE WHEN p.PhuongThucNhapXuat IN (1, 3) THEN ct.SoLuong ELSE -ct.SoLuong END,
                       CASE WHEN p.PhuongThucNhapXuat IN (1, 3) THEN ct.SoLuong_QuyDoi ELSE -ct.SoLuong_QuyDoi END
                FROM tbPhieuNhapXuatHangChiTiet ct
                JOIN tbPhieuNhapXuatHang p ON p.ID_PhieuNhapXuatHang = ct.ID_PhieuNhapXuatHang
                JOIN tbKyLamViec k ON k.ID_KyLamViec = p_idKy
                WHERE ct.ID_Kho = p_idKho AND p.TinhTrangPhieu = 1
                  AND p.NgayLapPhieu::date BETWEEN k.NgayBatDau::date AND p_denNgay::date) m
          GROUP BY m.ID_HangHoa) x
    JOIN tbHangHoa h ON h.ID_HangHoa = x.ID_HangHoa
    ORDER BY h.ID_HangHoa
$$;

CREATE OR REPLACE FUNCTION TonKhoChung(p_idKy int, p_ngayKetThuc timestamp, p_idKho text)
RETURNS TABLE (ID_HangHoa text, TenHang text, ID_Kho text, SoDuDauKy float8, SoLuongNhap float8, SoLuongXuat float8, SoLuongTon float8,
    SoLuongTon_QuyDoi float8)
LANGUAGE sql STABLE AS $$
    SELECT t.* FROM tbKyLamViec k, TonKhoChung_Ngay(p_idKy, k.NgayBatDau, p_ngayKetThuc, p_idKho) t WHERE k.ID_KyLamViec = p_idKy
$$;

-- Debts, net (what the customer owes less what is owed to them), a row per customer: opening at tuNgay, sales less
-- purchases, goods they returned less goods returned to them, ThuCongNo receipts less ChiCongNo payments, from tuNgay to denNgay.
CREATE OR REPLACE FUNCTION CongNoKhachHang_Ngay(p_idKy int, p_tuNgay timestamp, p_denNgay timestamp)
RETURNS TABLE (ID_KhachHang text, TenKhachHang text, SoDuDauKy float8, PhatSinhTang float8, TraHang float8, TraCongNo float8,
    SoDuCuoiKy float8, TienVuotHanMuc float8)
LANGUAGE sql STABLE AS $$
    SELECT c.ID_KhachHang, c.TenKhachHang, x.DauKy, x.Tang, x.TraHang, x.TraNo, x.DauKy + x.Tang - x.TraHang - x.TraNo,
           GREATEST(x.DauKy + x.Tang - x.TraHang - x.TraNo - COALESCE(c.GioiHanCongNo, 0), 0)
    FROM tbKhachHang c
    CROSS JOIN LATERAL (
        SELECT COALESCE(SUM(m.SoTien) FILTER (WHERE m.Loai = 0), 0) AS DauKy, COALESCE(SUM(m.SoTien) FILTER (WHERE m.Loai = 1), 0) AS Tang,
               COALESCE(SUM(-m.SoTien) FILTER (WHERE m.Loai = 2), 0) AS TraHang, COALESCE(SUM(-m.SoTien) FILTER (WHERE m.Loai = 3), 0) AS TraNo
        FROM (SELECT 0 AS Loai, COALESCE(s.SoDuDauKy_PhaiThu, 0) - COALESCE(s.SoDuDauKy_PhaiTra, 0) AS SoTien
              FROM tbKhachHang_SoDuDauKy s WHERE s.ID_KyLamViec = p_idKy AND s.ID_KhachHang = c.ID_KhachHang
              UNION ALL
              SELECT CASE WHEN p.NgayLapPhieu::date < p_tuNgay::date THEN 0 WHEN p.PhuongThucNhapXuat IN (1, 2) THEN 1 ELSE 2 END,
                     CASE WHEN p.PhuongThucNhapXuat IN (2, 4) THEN p.TongCong ELSE -p.TongCong END
              FROM tbPhieuNhapXuatHang p JOIN tbKyLamViec k ON k.ID_KyLamViec = p_idKy
              WHERE p.ID_KhachHang = c.ID_KhachHang AND p.TinhTrangPhieu = 1
                AND p.NgayLapPhieu::date BETWEEN k.NgayBatDau::date AND p_denNgay::date
              UNION ALL
              SELECT CASE WHEN v.NgayLapPhieu::date < p_tuNgay::date THEN 0 ELSE 3 END,
                     CASE WHEN v.PhuongThucThuChi = 2 THEN v.SoTien ELSE -v.SoTien END
              FROM tbPhieuThuChi v JOIN tbKyLamViec k ON k.ID_KyLamViec = p_idKy
              WHERE v.ID_KhachHang = c.ID_KhachHang AND v.TinhTrangPhieu = 1 AND v.PhuongThucThuChi IN (1, 2)
                AND v.NgayLapPhieu::date BETWEEN k.NgayBatDau::date AND p_denNgay::date) m
    ) x
    ORDER BY c.ID_KhachHang
$$;

CREATE OR REPLACE FUNCTION CongNoKhachHang(p_idKy int, p_ngay timestamp)
RETURNS TABLE (ID_KhachHang text, TenKhachHang text, SoDuDauKy float8, PhatSinhTang float8, TraHang float8, TraCongNo float8,
    SoDuCuoiKy float8, TienVuotHanMuc float8)
LANGUAGE sql STABLE AS $$
    SELECT c.* FROM tbKyLamViec k, CongNoKhachHang_Ngay(p_idKy, k.NgayBatDau, p_ngay) c WHERE k.ID_KyLamViec = p_idKy
$$;

-- A customer's debt ledger for a period (kieuCongNo: 0 CaHai, 1 PhaiThu, 2 PhaiTra). The payable section (PhaiThu = 0:
-- opening, purchases, goods returned to them, payments) comes before the receivable one (PhaiThu = 1: opening, sales,
-- goods they returned, receipts); each starts with its opening row and runs by date. ConLai is given on the opening rows.
CREATE OR REPLACE FUNCTION st_UC_CongNoKhachHang_ChiTiet(p_idKy int, p_idKhachHang text, p_kieuCongNo int)
RETURNS TABLE (NgayLapPhieu timestamp, SoPhieu text, DienGiai text, TienHang float8, TienTra float8, ConLai float8, PhaiThu int)
LANGUAGE sql STABLE AS $$
    SELECT x.NgayLapPhieu, x.SoPhieu, x.DienGiai, x.TienHang, x.TienTra, x.ConLai, x.PhaiThu
    FROM (SELECT k.NgayBatDau AS NgayLapPhieu, '' AS SoPhieu, 'Số dư đầu kỳ' AS DienGiai, 0::float8 AS TienHang, 0::float8 AS TienTra,
                 COALESCE((SELECT SUM(CASE WHEN f.PhaiThu = 1 THEN s.SoDuDauKy_PhaiThu ELSE s.SoDuDauKy_PhaiTra END) FROM tbKhachHang_SoDuDauKy s
                           WHERE s.ID_KyLamViec = p_idKy AND s.ID_KhachHang = p_idKhachHang), 0) AS ConLai, f.PhaiThu, 0 AS ThuTu
          FROM tbKyLamViec k, (VALUES (0), (1)) f (PhaiThu) WHERE k.ID_KyLamViec = p_idKy
          UNION ALL
          SELECT p.NgayLapPhieu, p.SoPhieu, p.GhiChuPhieuNhapXuat, CASE WHEN p.PhuongThucNhapXuat IN (1, 2) THEN p.TongCong ELSE 0 END,
                 CASE WHEN p.PhuongThucNhapXuat IN (3, 4) THEN p.TongCong ELSE 0 END, 0, CASE WHEN p.PhuongThucNhapXuat IN (2, 3) THEN 1 ELSE 0 END, 1
          FROM tbPhieuNhapXuatHang p JOIN tbKyLamViec k ON k.ID_KyLamViec = p_idKy
          WHERE p.ID_KhachHang = p_idKhachHang AND p.TinhTrangPhieu = 1
            AND p.NgayLapPhieu::date BETWEEN k.NgayBatDau::date AND k.NgayKetThuc::date
          UNION ALL
          SELECT v.NgayLapPhieu, v.SoPhieu, v.GhiChu, 0, v.SoTien, 0, CASE WHEN v.PhuongThucThuChi = 1 THEN 1 ELSE 0 END, 1
          FROM tbPhieuThuChi v JOIN tbKyLamViec k ON k.ID_KyLamViec = p_idKy
          WHERE v.ID_KhachHang = p_idKhachHang AND v.TinhTrangPhieu = 1 AND v.PhuongThucThuChi IN (1, 2)
            AND v.NgayLapPhieu::date BETWEEN k.NgayBatDau::date AND k.NgayKetThuc::date) x
    WHERE p_kieuCongNo = 0 OR x.PhaiThu = CASE WHEN p_kieuCongNo = 1 THEN 1 ELSE 0 END
    ORDER BY x.PhaiThu, x.ThuTu, x.NgayLapPhieu, x.SoPhieu
$$;

-- Opening stock of every item in a warehouse for a period; an item without a row there gets one at 0.
CREATE OR REPLACE FUNCTION st_UC_Get_SoDuDauKy_HangHoa_Frm(p_idKy int, p_idKho text)
RETURNS TABLE (ID_HangHoa_SoDuDauKy int, ID_HangHoa text, TenHang text, ID_KyLamViec int, ID_Kho text, SoDuDauKy_TonKho float8,
    SoDuDauKy_QuyDoi float8, Hidden boolean)
LANGUAGE sql AS $$
    INSERT INTO tbHangHoa_SoDuDauKy (ID_HangHoa, ID_KyLamViec, ID_Kho, SoDuDauKy_QuyDoi, SoDuDauKy_TonKho, Hidden)
    SELECT h.ID_HangHoa, p_idKy, p_idKho, 0, 0, false FROM tbHangHoa h
    WHERE NOT EXISTS (SELECT 1 FROM tbHangHoa_SoDuDauKy s WHERE s.ID_HangHoa = h.ID_HangHoa AND s.ID_KyLamViec = p_idKy AND s.ID_Kho = p_idKho);
    SELECT s.ID_HangHoa_SoDuDauKy, s.ID_HangHoa, h.TenHang, s.ID_KyLamViec, s.ID_Kho, s.SoDuDauKy_TonKho, s.SoDuDauKy_QuyDoi, s.Hidden
    FROM tbHangHoa_SoDuDauKy s JOIN tbHangHoa h ON h.ID_HangHoa = s.ID_HangHoa
    WHERE s.ID_KyLamViec = p_idKy AND s.ID_Kho = p_idKho ORDER BY s.ID_HangHoa;
$$;

-- Opening debts of every customer for a period; a customer without a row gets one at 0.
CREATE OR REPLACE FUNCTION st_UC_Get_SoDuDauKy_KhachHang_Frm(p_idKy int)
RETURNS TABLE (ID_KhachHang_SoDuDauKy int, ID_KhachHang text, TenKhachHang text, ID_KyLamViec int, SoDuDauKy_PhaiThu float8,
    SoDuDauKy_PhaiTra float8, Hidden boolean)
LANGUAGE sql AS $$
    INSERT INTO tbKhachHang_SoDuDauKy (ID_KhachHang, ID_KyLamViec, SoDuDauKy_PhaiThu, SoDuDauKy_PhaiTra, Hidden)
    SELECT c.ID_KhachHang, p_idKy, 0, 0, false FROM tbKhachHang c
    WHERE NOT EXISTS (SELECT 1 FROM tbKhachHang_SoDuDauKy s WHERE s.ID_KhachHang = c.ID_KhachHang AND s.ID_KyLamViec = p_idKy);
    SELECT s.ID_KhachHang_SoDuDauKy, s.ID_KhachHang, c.TenKhachHang, s.ID_KyLamViec, s.SoDuDauKy_PhaiThu, s.SoDuDauKy_PhaiTra, s.Hidden
    FROM tbKhachHang_SoDuDauKy s JOIN tbKhachHang c ON c.ID_KhachHang = s.ID_KhachHang
    WHERE s.ID_KyLamViec = p_idKy ORDER BY s.ID_KhachHang;
$$;

-- Carry-over: the next period (the earliest that starts after this one ends) gets this period's closing stock per item
-- and warehouse and closing debt per customer as its opening balances, in place of those it had.
CREATE OR REPLACE FUNCTION st_UC_KetChuyen(p_idKy int) RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    v_ngay timestamp;
    v_tiep int;
BEGIN
    SELECT k.NgayKetThuc, (SELECT n.ID_KyLamViec FROM tbKyLamViec n WHERE n.NgayBatDau::date > k.NgayKetThuc::date ORDER BY n.NgayBatDau LIMIT 1)
    INTO v_ngay, v_tiep FROM tbKyLamViec k WHERE k.ID_KyLamViec = p_idKy;
    IF v_tiep IS NULL THEN
        RETURN;
    END IF;
    DELETE FROM tbHangHoa_SoDuDauKy WHERE ID_KyLamViec = v_tiep;
    INSERT INTO tbHangHoa_SoDuDauKy (ID_HangHoa, ID_KyLamViec, ID_Kho, SoDuDauKy_QuyDoi, SoDuDauKy_TonKho, Hidden)
    SELECT t.ID_HangHoa, v_tiep, t.ID_Kho, t.SoLuongTon_QuyDoi, t.SoLuongTon, false FROM tbDanhMucKho kho, TonKhoChung(p_idKy, v_ngay, kho.ID_Kho) t;
    DELETE FROM tbKhachHang_SoDuDauKy WHERE ID_KyLamViec = v_tiep;
    INSERT INTO tbKhachHang_SoDuDauKy (ID_KhachHang, ID_KyLamViec, SoDuDauKy_PhaiThu, SoDuDauKy_PhaiTra, Hidden)
    SELECT c.ID_KhachHang, v_tiep, GREATEST(c.SoDuCuoiKy, 0), GREATEST(-c.SoDuCuoiKy, 0), false FROM CongNoKhachHang(p_idKy, v_ngay) c;
END
$$;

-- The vouchers tied to a slip (by their own ID_PhieuNhapXuatHang or a debt line naming it), with their kind's title and
-- their status's text.
CREATE OR REPLACE FUNCTION st_UC_PhieuThuChi_From_ID_PhieuNhapXuatHang(p_idPhieuNXH int)
RETURNS TABLE (ID_PhieuThuChi int, PhuongThucThuChi text, TinhTrangPhieu text, SoPhieu text, NgayLapPhieu timestamp, TenKhachHang text)
LANGUAGE sql STABLE AS $$
    SELECT v.ID_PhieuThuChi,
           CASE v.PhuongThucThuChi WHEN 1 THEN 'Thu công nợ' WHEN 2 THEN 'Chi công nợ' WHEN 3 THEN 'Thu khác' WHEN 4 THEN 'Chi khác' END,
           t.MoTaTinhTrangPhieu, v.SoPhieu, v.NgayLapPhieu, v.TenKhachHang
    FROM tbPhieuThuChi v LEFT JOIN tbTinhTrangPhieu t ON t.TinhTrangPhieu = v.TinhTrangPhieu
    WHERE v.ID_PhieuNhapXuatHang = p_idPhieuNXH
       OR EXISTS (SELECT 1 FROM tbPhieuThuChi_CongNo l WHERE l.ID_PhieuThuChi = v.ID_PhieuThuChi AND l.ID_PhieuNhapXuatHang = p_idPhieuNXH)
    ORDER BY v.NgayLapPhieu, v.ID_PhieuThuChi
$$;
